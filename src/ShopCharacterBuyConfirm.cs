using UnityEngine;

/// <summary>
/// The character gear dialog: buys the item, then has updateGameObject equip it when its slot is
/// empty and refresh. When the player is short, the luck-of-money prompt opens.
/// </summary>
public class ShopCharacterBuyConfirm : MonoBehaviour {
	public WeaponConfiguration.ShopItem item;
	public GameObject updateGameObject;

	public UILabel nameLabel;
	public UILabel cashLabel;
	public UILabel goldLabel;

	public void updateData()
	{
		nameLabel.text = item.name;
		cashLabel.text = item.resource.cash.ToString();
		goldLabel.text = item.resource.gold.ToString();
	}

	void OnConfirm()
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

	void OnCancel()
	{
		Destroy(gameObject);
	}
}
