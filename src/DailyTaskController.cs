/// <summary>
/// Counts today's kills, headshots and completed missions in the player configuration. The counts
/// start again on a new local calendar day.
/// </summary>
public class DailyTaskController {
	public enum Type
	{
		KILL_ZOMBIE,
		HEADSHOT,
		COMPLETEMISSION
	}

	GameSetting gameSetting;

	public DailyTaskController(GameSetting gameSetting)
	{
		this.gameSetting = gameSetting;
	}

	public void addTaskRecord(Type type)
	{
		PlayerConfiguration config = gameSetting.playerConfiguration;
		if (config.dailyTaskRecords == null)
		{
			config.dailyTaskRecords = new int[3];
		}
		config.dailyTaskRecords[(int)type]++;
	}

	/// <summary>
	/// Uses the same whole-day arithmetic as GameSetting.checkSpinnerTime.
	/// </summary>
	public void checkTime()
	{
		PlayerConfiguration config = gameSetting.playerConfiguration;
		long last = long.Parse(config.lastDailyTaskTime) / 10000000 / 60 / 60 / 24;
		long today = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
		if (today > last)
		{
			config.lastDailyTaskTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
			config.dailyTaskRecords = null;
		}
	}
}
