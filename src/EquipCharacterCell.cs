using UnityEngine;

/// <summary>
/// A bulletproof, glove or golden accessory in the equip screen's list. A click equips an owned
/// one and offers to buy the others.
/// </summary>
public class EquipCharacterCell : MonoBehaviour {
	public EquipManagerLogic manager;
	public WeaponConfiguration.ShopItem characterItem;

	public UISprite iconSprite;
	public UILabel nameLabel;
	public GameObject ownedObject;
	public GameObject equippedObject;

	public void updateData()
	{
		iconSprite.spriteName = characterItem.altasName;
		nameLabel.text = characterItem.name;
		ownedObject.SetActive(isOwned());
		equippedObject.SetActive(equipSlot().itemId == characterItem.id);
	}

	bool isOwned()
	{
		return GameSetting.GetInstance().getPackItemNum(characterItem.id) > 0;
	}

	// The player's slot of this item's kind.
	PlayerConfiguration.EquipSlot equipSlot()
	{
		PlayerConfiguration config = GameSetting.GetInstance().playerConfiguration;
		if (characterItem is WeaponConfiguration.BulletProof)
			return config.bulletProof;
		if (characterItem is WeaponConfiguration.Glove)
			return config.glove;
		if (characterItem is WeaponConfiguration.GoldenClip)
			return config.goldenClip;
		return config.goldenBullet;
	}

	void OnClick()
	{
		if (isOwned())
		{
			manager.OnEquipCharacter(characterItem);
		}
		else
		{
			manager.OnBuyCharacter(characterItem);
		}
	}
}
