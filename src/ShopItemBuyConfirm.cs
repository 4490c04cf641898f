using UnityEngine;

/// <summary>
/// The item dialog: buys one of the item. updateGameObject is told to refresh, or to open the
/// luck-of-money prompt when the player is short.
/// </summary>
public class ShopItemBuyConfirm : MonoBehaviour {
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

	protected virtual void OnConfirm()
	{
		if (GameSetting.GetInstance().buyItems(item, 1))
		{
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
