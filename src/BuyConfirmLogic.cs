using UnityEngine;

/// <summary>
/// The weapon dialog: buys an unowned weapon, or ammo for an owned one. When the player is short,
/// the luck-of-money prompt opens with the price.
/// </summary>
public class BuyConfirmLogic : MonoBehaviour {
	public EquipManagerLogic equipManagerLogic;

	public UILabel nameLabel;
	public UILabel cashLabel;
	public UILabel goldLabel;

	UserWeapon weapon;

	public void setWeaponInfo(UserWeapon weapon)
	{
		this.weapon = weapon;
		nameLabel.text = weapon.showName;
		Resource price = this.price();
		cashLabel.text = price.cash.ToString();
		goldLabel.text = price.gold.ToString();
	}

	Resource price()
	{
		return weapon.hasWeapon() ? weapon.buyAmmoResource() : weapon.buyResource();
	}

	void OnConfirm()
	{
		Resource price = this.price();
		bool success;
		if (weapon.hasWeapon())
		{
			success = GameSetting.GetInstance().buyAmmo(weapon);
		}
		else
		{
			success = weapon.buy();
		}

		if (success)
		{
			equipManagerLogic.UpdateDataInTable();
		}
		else
		{
			equipManagerLogic.ShowLuckOfMoney(price);
		}
		Destroy(gameObject);
	}

	void OnCancel()
	{
		Destroy(gameObject);
	}
}
