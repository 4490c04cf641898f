/// <summary>
/// A weapon of the table as the player has it: its level and ammo come from its pack item.
/// </summary>
public class UserWeapon {
	public WeaponConfiguration.Weapon weapon;
	GameSetting gameSetting;

	public UserWeapon(WeaponConfiguration.Weapon weapon, GameSetting gameSetting)
	{
		this.weapon = weapon;
		this.gameSetting = gameSetting;
	}

	public string id
	{
		get { return weapon.id; }
	}

	public string name
	{
		get { return weapon.name; }
	}

	public string showName
	{
		get { return weapon.showName; }
	}

	// The pack item's level, 0 when the weapon is not in the pack.
	public int level
	{
		get
		{
			UserPack.PackItem item = gameSetting.GetPackItem(id);
			return item == null ? 0 : item.level;
		}
	}

	// The stats of the current level.
	public WeaponConfiguration.WeaponProperty property
	{
		get { return weapon.property[level]; }
	}

	public int unlockLevel
	{
		get { return weapon.property[0].unlockLevel; }
	}

	public bool hasWeapon()
	{
		return gameSetting.getPackItemNum(id) > 0;
	}

	public Resource buyResource()
	{
		return new Resource(weapon.property[0].gold, weapon.property[0].cash);
	}

	/// <summary>
	/// Pays the level 0 price and adds the weapon to the pack. False when the player is short.
	/// </summary>
	public bool buy()
	{
		Resource price = buyResource();
		if (gameSetting.playerConfiguration.resource >= price)
		{
			gameSetting.playerConfiguration.resource -= price;
			gameSetting.addPackItem(new UserPack.PackItem(id, 1, 0));
			return true;
		}
		return false;
	}

	public int buyAmmoCount
	{
		get { return weapon.buyClipCount * property.ammo; }
	}

	public Resource buyAmmoResource()
	{
		return new Resource(0, weapon.pricePerClip * weapon.buyClipCount);
	}

	public void addAmmo()
	{
		UserPack.PackItem item = gameSetting.GetPackItem(id);
		if (item != null)
		{
			item.ammo += buyAmmoCount;
		}
	}
}
