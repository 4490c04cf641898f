using UnityEngine;

/// <summary>
/// A weapon in the equip screen's list: its icon and name, and whether it is owned and whether a
/// hand holds it.
/// </summary>
public class EquipTableWeaponCell : MonoBehaviour {
	public EquipManagerLogic manager;
	public UserWeapon weapon;

	public UISprite iconSprite;
	public UILabel nameLabel;
	public GameObject ownedObject;
	public GameObject equippedObject;

	public void updateData()
	{
		iconSprite.spriteName = weapon.name;
		nameLabel.text = weapon.showName;
		ownedObject.SetActive(weapon.hasWeapon());
		equippedObject.SetActive(weapon == GameSetting.GetInstance().mainWeapon || weapon == GameSetting.GetInstance().secondWeapon);
	}

	void OnBuy()
	{
		manager.showBuyConfirm(weapon);
	}

	void OnEquip()
	{
		if (weapon.hasWeapon())
		{
			manager.OnEquipWeapon(weapon);
		}
	}

	void OnCompare()
	{
		manager.ShowCompare(weapon);
	}
}
