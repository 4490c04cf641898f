using UnityEngine;

/// <summary>
/// The character gear dialog: buys the item, then has updateGameObject equip it when its slot is
/// empty and refresh. When the player is short, the luck-of-money prompt opens.
/// </summary>
public class ShopCharacterBuyConfirm : ShopItemBuyConfirm {
	protected override void OnConfirm()
	{
		if (GameSetting.GetInstance().buyCharacter(item))
		{
			updateGameObject.SendMessage("tryEquipAutomatic", item);
			updateGameObject.SendMessage("UpdateDataInTable");
		}
		else
		{
			updateGameObject.SendMessage("ShowLuckOfMoney", item.resource);
		}
		Destroy(gameObject);
	}
}
