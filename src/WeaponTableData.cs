using UnityEngine;
using LitJson;

/// <summary>
/// The weapon table: one row per weapon and level, read from the bundled weapontable file.
/// </summary>
public class WeaponTableData {
	public WeaponTableDataRow[] rows;

	public class WeaponTableDataRow {
		public string id;
		public string name;
		public string showName;
		public string description;
		public int pricePerClip;
		public int buyClipCount;
		public string feature;
		public int level;
		public float acc;
		public int ammo;
		public int cash;
		public float damage;
		public float fireRate;
		public int gold;
		public float reloadRate;
		public int unlockCash;
		public int unlockGold;
		public int unlockLevel;
		public float Rdamage;
		public float RfireRate;
		public float RreloadRate;
		public float Rammo;
		public float Racc;
	}

	public WeaponTableData()
	{
		TextAsset weaponTableFile = Resources.Load("weapontable", typeof(TextAsset)) as TextAsset;
		if (weaponTableFile == null)
			Debug.LogError("weapontable not exists");

		JsonReader reader = new JsonReader(weaponTableFile.text);
		reader.SkipNonMembers = true;
		rows = JsonMapper.ToObject<WeaponTableDataRow[]>(reader);
	}
}
