/// <summary>
/// The player's save: equipped slots, money, progress, tutorial state and the daily timers. Time
/// stamps are local-time tick strings.
/// </summary>
public class PlayerConfiguration {
	public EquipSlot leftWeapon;
	public EquipSlot rightWeapon;
	public EquipSlot grenade;
	public EquipSlot bulletProof;
	public EquipSlot glove;
	public EquipSlot goldenClip;
	public EquipSlot goldenBullet;
	public EquipSlot[] itemSlots;

	public int cash;
	public int gold;
	public int level;

	public int tutorialsState;
	public int versionCode;
	public bool[] missionPrecess;
	public int additionCompleteMissionCount;
	public MissionInfo[] missionInfoList;
	public string[] newWeapons;

	public string[] spinnerItemList;
	public string lastUpdateSpinTime;
	public int freeShuffleCount;

	public string specialOffStartTime;
	public int specialOffDurationMin;
	public int specialOffIndex;
	public string lastSpecialOffBuyTime;

	public string lastVungleTime;
	public int vungleTimes;
	public bool isRMBPlayer;

	public int oil;
	public bool shouldShowSwitchBtnHelper;

	public int killZombieCount;
	public int shootHeadCount;
	public int deaths;

	// Today's daily task records, one count per DailyTaskController.Type, and the day they count.
	public int[] dailyTaskRecords;
	public string lastDailyTaskTime;

	public class EquipSlot {
		public string itemId;
		public int unlockState;
		// The unlock price.
		public Resource resource;
	}

	public class MissionInfo {
		public int index;
	}

	public Resource resource
	{
		get
		{
			return new Resource(gold, cash);
		}
		set
		{
			gold = value.gold;
			cash = value.cash;
		}
	}

	/// <summary>
	/// Passed missions plus the repeat clears.
	/// </summary>
	public int completeMissionsCount
	{
		get
		{
			int count = additionCompleteMissionCount;
			if (missionPrecess != null)
			{
				foreach (bool passed in missionPrecess)
				{
					if (passed)
						count++;
				}
			}
			return count;
		}
	}

	public int GetLevel()
	{
		return level;
	}
}
