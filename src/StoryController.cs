using UnityEngine;

/// <summary>
/// The story mission's HUD: kills out of the mission's sum, the time left and the kill streak.
/// protectTargetHpRate is the protected target's HP left, from 0 to 1.
/// </summary>
public class StoryController : MonoBehaviour {
	public UILabel killNumLabel;
	public UILabel timeLabel;
	public UILabel killStreakLabel;
	public float protectTargetHpRate = 1;

	public void OnUpdateKillNum(int kills, int sum)
	{
		killNumLabel.text = kills + "/" + sum;
	}

	// Whole seconds left.
	public void OnUpdateTime(float seconds)
	{
		timeLabel.text = ((int)seconds).ToString();
	}

	public void updateKillStreak(int streak)
	{
		killStreakLabel.text = streak.ToString();
	}
}
