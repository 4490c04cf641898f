using UnityEngine;
using LitJson;

/// <summary>
/// The story missions, read from the bundled mission file. Their order is the order of
/// missionPrecess.
/// </summary>
public class StaticMissionContent {
	public Mission[] missions;

	public class Mission {
		public string name;
		// Scales the cash of kill streaks in the mission.
		public float zombieCashRate;
	}

	public StaticMissionContent(GameSetting gameSetting)
	{
		TextAsset missionFile = Resources.Load("mission", typeof(TextAsset)) as TextAsset;
		if (missionFile == null)
			Debug.LogError("mission not exists");

		JsonReader reader = new JsonReader(missionFile.text);
		reader.SkipNonMembers = true;
		missions = JsonMapper.ToObject<Mission[]>(reader);
	}
}
