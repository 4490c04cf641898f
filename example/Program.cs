/*
 * Main builds the whole scene while its root is inactive, so that no component wakes before every
 * reference and the mission's settings are assigned. It then activates the scene and runs one
 * frame. Each input line becomes one call on the mission or one change to the player's HP, and one
 * frame follows each line. When input ends, frames keep running until the score level loads or the
 * game clock reaches 600 seconds. A separate score screen is then built over the same mission
 * object.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for one story mission. It builds the scene that
/// SFSM_Sniper_Zombie.Start looks for, runs frames, and takes the calls of the gun, the zombies and
/// the player's death from standard input, one a line: shot, headshot CASH, kill, hit DAMAGE,
/// fail, wait SECONDS. At the end of input it runs the mission to its end and prints the HUD, the
/// level loaded, the mission's reward and the score screen.
/// </summary>
class Program {
	/// <summary>
	/// The step given to every Engine.Frame and Engine.Run call.
	/// </summary>
	const float frameTime = 0.1f;

	/// <summary>
	/// The label's text starts as UILabel's empty default until a script writes it.
	/// </summary>
	static UILabel label(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<UILabel>();
	}

	/// <summary>
	/// The event hangs under the mission object; stage keeps only its GameObject.
	/// </summary>
	static SZEvent timedEvent(string name, GameObject parent, float startTime, float endTime)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		SZEvent ev = go.AddComponent<SZEvent>();
		ev.startTime = startTime;
		ev.endTime = endTime;
		return ev;
	}

	/// <summary>
	/// Each words argument becomes a one-element list, and events are stored as their GameObjects,
	/// not as the SZEvent components.
	/// </summary>
	static SFSM_Sniper_Zombie.State stage(double deltaTime, string frontWords, string afterWords, params SZEvent[] events)
	{
		SFSM_Sniper_Zombie.State state = new SFSM_Sniper_Zombie.State();
		state.deltaTime = deltaTime;
		state.missionFrontWords.Add(frontWords);
		state.missionAfterWords.Add(afterWords);
		foreach (SZEvent ev in events)
			state.eventList.Add(ev.gameObject);
		return state;
	}

	static void Main()
	{
		GameObject scene = new GameObject("Scene");
		// Kept inactive so that added components do not wake before the mission is configured
		// below.
		scene.SetActive(false);

		GameObject player = new GameObject("!!!FPS Player Main");
		player.transform.parent = scene.transform;
		PlayerPropsManager props = player.AddComponent<PlayerPropsManager>();
		props.missionWordsLabel = label("MissionWords", player);
		props.warningLabel = label("Warning", player);
		// Preset because showWarningWord(null) keeps the label's own text.
		props.warningLabel.text = "Zombies are coming!";
		props.successEffect = new GameObject("SuccessEffect");
		props.failEffect = new GameObject("FailEffect");
		// The effects and the warning start hidden, so their activation is what shows an outcome
		// or a warning.
		foreach (GameObject effect in new GameObject[] {props.successEffect, props.failEffect, props.warningLabel.gameObject})
		{
			effect.transform.parent = player.transform;
			effect.SetActive(false);
		}
		new GameObject("LookAtTarget").transform.parent = scene.transform;
		GameObject camera = new GameObject("FPS Camera");
		camera.transform.parent = scene.transform;
		camera.AddComponent<SmoothMouseLook>();

		GameObject hud = new GameObject("HUD");
		hud.transform.parent = scene.transform;
		StoryController story = hud.AddComponent<StoryController>();
		story.killNumLabel = label("KillNum", hud);
		story.timeLabel = label("Time", hud);
		story.killStreakLabel = label("KillStreak", hud);

		GameObject controller = new GameObject("Mission");
		controller.transform.parent = scene.transform;
		SFSM_Sniper_Zombie mission = controller.AddComponent<SFSM_Sniper_Zombie>();
		mission.storyController = story;
		mission.storyType = SFSM_Sniper_Zombie.StoryType.KillAll;
		mission.storyEnemyType = SFSM_Sniper_Zombie.StoryEnemyType.Player;
		// Mission index 2 needs at least three entries in the bundled mission file, or this
		// throws.
		mission.mission = GameSetting.GetInstance().staticMissionContent.missions[2];
		mission.sumZombie = 10;
		mission.timeLimit = 120;
		mission.initPlayerPosition = new Vector3(0f, 1f, -5f);
		mission.initPlayerRotaion = Quaternion.identity;
		mission.initLookAtTargetPosition = new Vector3(0f, 1f, 10f);
		mission.stateList = new System.Collections.Generic.List<SFSM_Sniper_Zombie.State>();
		mission.stateList.Add(stage(1, "Clear the street.", "Here they come!",
			timedEvent("Wave1", controller, 0f, 4f)));
		// The second stage's two events overlap: one runs from 1 to 5 s, the other from 2 to 6 s.
		SFSM_Sniper_Zombie.State last = stage(2, "Hold the bridge.", "The last wave!",
			timedEvent("Wave2", controller, 1f, 5f), timedEvent("Boss", controller, 2f, 6f));
		last.warningFrontWord = true;
		mission.stateList.Add(last);
		scene.SetActive(true);

		// Runs the scene's start-up before the first command is read.
		Engine.Frame(frameTime);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Dropping empty entries lets repeated spaces separate words; a blank line is skipped
			// and gets no frame.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			switch (words[0])
			{
			case "shot": mission.addShot(); break;
			// headshot, hit and wait need a second word: without one, words[1] throws, and Parse
			// throws on a non-number.
			case "headshot": mission.addHeadShot(int.Parse(words[1])); break;
			case "kill": mission.addKills(0); break;
			// HP is reduced directly, with no floor: hit 37.5 from 100 leaves 62.5, which
			// getDamageReceiveRate reports as 37.
			case "hit": props.hp -= float.Parse(words[1]); break;
			case "fail": mission.OnMissionFailed(); break;
			case "wait": Engine.Run(float.Parse(words[1]), frameTime); break;
			// An unknown command is echoed and still advances a frame.
			default: Console.WriteLine("unknown command: " + line); break;
			}
			// One frame after every line, including after wait's own frames.
			Engine.Frame(frameTime);
		}
		// The 600-second cap ends the loop even if the score level never loads.
		while (Application.loadedLevelName != "score" && Time.time < 600f)
			Engine.Frame(frameTime);

		Console.WriteLine("HUD kills: " + story.killNumLabel.text);
		Console.WriteLine("HUD time left: " + story.timeLabel.text);
		Console.WriteLine("HUD kill streak: " + story.killStreakLabel.text);
		// showMissionWords joins the words with newlines; this keeps them on one output line.
		Console.WriteLine("Mission words: " + props.missionWordsLabel.text.Replace("\n", " / "));
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);

		// The as-cast gives null when nothing was handed over or something of another type was,
		// and then no reward line is printed.
		MissionReward r = LevelController.GetInstance().transmitObject as MissionReward;
		if (r != null)
		{
			Console.WriteLine("Reward: isSuccess=" + r.isSuccess + " lostHP=" + r.lostHP + " kills=" + r.kills
				+ " headshots=" + r.headshots + " headshotCash=" + r.headshotCash + " cash=" + r.resource.cash
				+ " gold=" + r.resource.gold + " exp=" + r.exp + " time=" + r.time + " mission=" + r.mission.name);
		}

		// Built inactive and linked to the finished mission before activation; one frame runs
		// before its labels are read.
		GameObject scoreScreen = new GameObject("Score");
		scoreScreen.SetActive(false);
		ScoreViewController score = scoreScreen.AddComponent<ScoreViewController>();
		score.killLabel = label("Kills", scoreScreen);
		score.headShotsLabel = label("HeadShots", scoreScreen);
		score.cashRewardsLabel = label("CashRewards", scoreScreen);
		score.levelLabel = label("Level", scoreScreen);
		score.mSFSM_Sniper_Zombie = mission;
		scoreScreen.SetActive(true);
		Engine.Frame(frameTime);
		Console.WriteLine("Score kills: " + score.killLabel.text);
		Console.WriteLine("Score headshots: " + score.headShotsLabel.text);
		Console.WriteLine("Score cash: " + score.cashRewardsLabel.text);
		Console.WriteLine("Score level: " + score.levelLabel.text);
	}
}
