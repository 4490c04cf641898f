/// <summary>
/// The player's inventory: weapons, items and character gear by id, with their counts.
/// </summary>
public class UserPack {
	public PackItem[] pack;

	public class PackItem {
		public string id;
		public int num;
		public int level;
		public int ammo;

		public PackItem()
		{
		}

		public PackItem(string id, int num, int level)
		{
			this.id = id;
			this.num = num;
			this.level = level;
		}
	}
}
