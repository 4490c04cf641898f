using UnityEngine;

/// <summary>
/// Tells the player a purchase needs more money and offers the shop's bank page: the gold page when
/// the purchase needed gold, else the cash page.
/// </summary>
public class LuckOfMoneyController : MonoBehaviour {
	public GameObject pushNotificationObject;
	public Resource resource;

	public UILabel cashLabel;
	public UILabel goldLabel;

	public void updateData()
	{
		cashLabel.text = resource.cash.ToString();
		goldLabel.text = resource.gold.ToString();
	}

	void OnBank()
	{
		if (resource.gold > 0)
		{
			pushNotificationObject.SendMessage("OnPushToBankLuckOfMoney");
		}
		else
		{
			pushNotificationObject.SendMessage("OnPushToBankLuckOfMoneyCash");
		}
		Destroy(gameObject);
	}

	void OnCancel()
	{
		Destroy(gameObject);
	}
}
