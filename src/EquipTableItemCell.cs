using System;
using UnityEngine;

/// <summary>
/// An item or grenade in the equip screen's list: its icon, the owned count, and a mark when the
/// focused slot holds it. Equipping goes through equipAction, which the screen sets per slot kind.
/// </summary>
public class EquipTableItemCell : MonoBehaviour {
	public EquipManagerLogic manager;
	public WeaponConfiguration.ShopItem item;
	public Action<WeaponConfiguration.ShopItem> equipAction;

	public UISprite iconSprite;
	public UILabel nameLabel;
	public UILabel numLabel;
	public GameObject equippedObject;

	public void updateData()
	{
		iconSprite.spriteName = item.altasName;
		nameLabel.text = item.name;
		numLabel.text = GameSetting.GetInstance().getPackItemNum(item.id).ToString();
		equippedObject.SetActive(manager.currentForceItemSlotShopItem() == item);
	}

	void OnBuy()
	{
		manager.OnBuyItems(item);
	}

	void OnEquip()
	{
		equipAction(item);
	}
}
