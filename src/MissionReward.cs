/// <summary>
/// What a story mission hands to the score level when it ends.
/// </summary>
public class MissionReward {
	public int lostHP;
	public bool isSuccess;
	public Resource resource = new Resource();
	public int headshots;
	public int kills;
	public int headshotCash;
	public int exp;
	public StaticMissionContent.Mission mission;
	public int time;
}
