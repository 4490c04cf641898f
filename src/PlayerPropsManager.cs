using UnityEngine;

/// <summary>
/// The player in a mission: HP, the tag of what it shoots at, and the mission's words and end
/// effects on its HUD.
/// </summary>
public class PlayerPropsManager : MonoBehaviour {
	public string enemyTag;
	public float hp = 100;
	public float maxHP = 100;

	public GameObject successEffect;
	public GameObject failEffect;
	public UILabel missionWordsLabel;
	public UILabel warningLabel;

	/// <summary>
	/// The whole percentage of max HP lost: 100 max HP with 62.5 left gives 37.
	/// </summary>
	public int getDamageReceiveRate()
	{
		return (int)(100 * (maxHP - hp) / maxHP);
	}

	public void ShowSuccessEffect()
	{
		successEffect.SetActive(true);
	}

	public void ShowFailEffect()
	{
		failEffect.SetActive(true);
	}

	public void showMissionWords(string[] words)
	{
		missionWordsLabel.text = string.Join("\n", words);
		missionWordsLabel.gameObject.SetActive(true);
	}

	/// <summary>
	/// null keeps the warning's own text.
	/// </summary>
	public void showWarningWord(string word)
	{
		if (word != null)
		{
			warningLabel.text = word;
		}
		warningLabel.gameObject.SetActive(true);
	}

	public void OnGameExit()
	{
		Screen.showCursor = true;
	}
}
