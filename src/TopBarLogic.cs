using UnityEngine;

/// <summary>
/// The bar above the shop screens: the player's cash and gold, and the loading sign.
/// </summary>
public class TopBarLogic : MonoBehaviour {
	public UILabel cashLabel;
	public UILabel goldLabel;
	public GameObject loadingObject;

	public void updateUserInfo()
	{
		cashLabel.text = GameSetting.GetInstance().playerConfiguration.cash.ToString();
		goldLabel.text = GameSetting.GetInstance().playerConfiguration.gold.ToString();
	}

	public void showLoading()
	{
		loadingObject.SetActive(true);
	}
}
