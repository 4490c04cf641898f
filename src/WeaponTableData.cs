using UnityEngine;
using LitJson;

/// <summary>
/// The weapon table: one row per weapon and level, read from the bundled weapontable file.
/// </summary>
public class WeaponTableData {
	public WeaponTableDataRow[] rows;

	// One level of a weapon: its stats, with the weapon's own fields repeated on every row.
	public class WeaponTableDataRow : WeaponConfiguration.WeaponProperty {
		public string id;
		public string name;
		public string showName;
		public string description;
		public int pricePerClip;
		public int buyClipCount;
		public string feature;
		public int level;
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
