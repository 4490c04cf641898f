/// <summary>
/// The shop's bundled table: character gear, grenades and items, the golden accessories, the items
/// recommended after a failure and the payments. Weapons come from WeaponTableData.
/// </summary>
public class WeaponConfiguration {
	public BulletProof[] bulletProofs;
	public Glove[] gloves;
	public ShopItem normalGrenade;
	public ShopItem highGrenade;
	public ShopItem burnGrenade;
	public ShopItem healthRecover;
	public ShopItem timeFreeze;
	public ShopItem headLargen;
	public ShopItem zombieAttractTarget;
	public GoldenClip goldenClip;
	public GoldenBullet goldenBullet;
	public FailRecommendItem[] failRecommendItems;
	public Payment[] payments;
	public Payment[] specialOffPayments;

	public class ShopItem {
		public string id;
		public string name;
		public string altasName;
		/// <summary>
		/// The price of one unit: the buy dialogs show its cash and gold, and pass it to the
		/// luck-of-money prompt when the buy fails.
		/// </summary>
		public Resource resource;
	}

	/// <summary>
	/// The gear subclasses add no fields. EquipCharacterCell picks the slot by type, and any item
	/// that is not a BulletProof, Glove or GoldenClip falls to the golden bullet slot.
	/// </summary>
	public class BulletProof : ShopItem {
	}

	public class Glove : ShopItem {
	}

	public class GoldenClip : ShopItem {
	}

	public class GoldenBullet : ShopItem {
	}

	public class FailRecommendItem {
		public ShopItem item;
	}

	public class Payment {
		public string sku;
		public Resource resource;
		public double cutOffRate;
		// In cents.
		public int dollar;
	}

	public class Weapon {
		public string id;
		public string name;
		public string showName;
		public string description;
		/// <summary>
		/// UserWeapon charges pricePerClip times buyClipCount in cash only and gives buyClipCount
		/// times the current level's ammo: 20 per clip, 3 clips and ammo 30 cost 60 cash for 90
		/// rounds.
		/// </summary>
		public int pricePerClip;
		public int buyClipCount;
		public string feature;
		// Indexed by level.
		public WeaponProperty[] property;
	}

	public class WeaponProperty {
		public float acc;
		public int ammo;
		/// <summary>
		/// Level 0's cash and gold are the weapon's purchase price, and its unlockLevel is the
		/// weapon's.
		/// </summary>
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
}
