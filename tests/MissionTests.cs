/*
 * Play-through tests for SFSM_Sniper_Zombie with its StoryController HUD, for SZEvent timing, for
 * kill-streak and headshot cash, and for ScoreViewController. Build wires up a mission with its
 * stages and events and then activates the scene. Each test drives the clock with Engine.Frame and
 * Engine.Run in steps of dt. A test then reads the MissionReward that an ended mission leaves in
 * LevelController.transmitObject, which stays null until the "score" level is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Story = SFSM_Sniper_Zombie.StoryType;

public class MissionTests
{
	/// <summary>
	/// Frame step in seconds; the times in the asserts below are multiples of it.
	/// </summary>
	const float dt = 0.25f;
	PlayerPropsManager props;
	StoryController hud;

	static MissionReward Reward { get { return (MissionReward)LevelController.GetInstance().transmitObject; } }
	static PlayerConfiguration Player { get { return GameSetting.GetInstance().playerConfiguration; } }

	// The scene SFSM_Sniper_Zombie.Start finds, the HUD and a mission on "header"; one stage per
	// array: {deltaTime, startTime, endTime, startTime, endTime, ...}, an SZEvent per pair.
	SFSM_Sniper_Zombie Build(Story storyType, params double[][] stages)
	{
		Scene.Fresh();
		// Cleared so that a reward from an earlier test cannot satisfy this test's asserts.
		LevelController.GetInstance().transmitObject = null;
		GameObject root = Scene.Root("Scene");
		props = Scene.Add<PlayerPropsManager>(root, "!!!FPS Player Main");
		props.missionWordsLabel = Scene.Label(root, "Words");
		props.warningLabel = Scene.Label(root, "Warning");
		props.successEffect = Scene.Child(root, "Success");
		props.failEffect = Scene.Child(root, "Fail");
		// The effects and the warning start hidden, so the tests can see the mission switch them
		// on.
		props.successEffect.SetActive(false);
		props.failEffect.SetActive(false);
		props.warningLabel.gameObject.SetActive(false);
		Scene.Child(root, "LookAtTarget");
		// The camera starts rotated so that the reset to identity on the first frame can be seen.
		Scene.Add<SmoothMouseLook>(root, "FPS Camera").transform.localRotation = new Quaternion { y = 1 };
		hud = Scene.Add<StoryController>(root, "HUD");
		hud.killNumLabel = Scene.Label(root, "Kills");
		hud.timeLabel = Scene.Label(root, "Time");
		hud.killStreakLabel = Scene.Label(root, "Streak");
		SFSM_Sniper_Zombie m = Scene.Add<SFSM_Sniper_Zombie>(root, "Mission");
		m.storyController = hud;
		m.storyType = storyType;
		m.mission = GameSetting.GetInstance().staticMissionContent.missions[2];
		m.sumZombie = 10;
		m.timeLimit = 30;
		m.initPlayerPosition = new Vector3(1, 2, 3);
		m.stateList = new List<SFSM_Sniper_Zombie.State>();
		foreach (double[] s in stages)
		{
			SFSM_Sniper_Zombie.State state = new SFSM_Sniper_Zombie.State();
			state.deltaTime = s[0];
			state.missionFrontWords.Add("front" + m.stateList.Count);
			state.missionAfterWords.Add("after" + m.stateList.Count);
			// Each odd index is paired with the entry after it; every event becomes a child of the
			// mission object.
			for (int i = 1; i < s.Length; i += 2)
			{
				SZEvent ev = Scene.Add<SZEvent>(m.gameObject, "Event");
				ev.startTime = (float)s[i];
				ev.endTime = (float)s[i + 1];
				state.eventList.Add(ev.gameObject);
			}
			m.stateList.Add(state);
		}
		// The root is activated last, so Start sees every field set above.
		root.SetActive(true);
		return m;
	}

	[Fact]
	public void KillAllMissionIsWonAfterItsLastStageAndSendsTheRewardToTheScoreLevel()
	{
		// Stage 0 waits 1 s with one event from 0 to 2, and stage 1 has one event from 1 to 3.
		SFSM_Sniper_Zombie m = Build(Story.KillAll, new double[] {1, 0, 2}, new double[] {0, 1, 3});
		Screen.showCursor = false;
		Engine.Frame(dt);
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("!!!FPS Player Main").transform.position);
		Assert.Equal(Quaternion.identity, GameObject.Find("FPS Camera").transform.localRotation);
		m.addShot();
		m.addHeadShot(5);
		m.addKills(0);
		props.hp = 75;
		Engine.Run(7.5f, dt);
		Assert.Null(Reward);
		// There is still no reward at 7.75 s; by 12.75 s the score level is loaded. lostHP is 100
		// − 75, and headshotCash is the 5 passed to addHeadShot.
		Engine.Run(5, dt);
		Assert.Equal("score", Application.loadedLevelName);
		Assert.True(Reward.isSuccess && props.successEffect.activeSelf && Screen.showCursor);
		Assert.Equal(new[] {25, 1, 1, 5, 8}, new[] {Reward.lostHP, Reward.kills, Reward.headshots, Reward.headshotCash, Reward.time});
		Assert.Same(m.mission, Reward.mission);
		Assert.Equal("1/10", hud.killNumLabel.text);
		Assert.Equal(1, Player.killZombieCount);
	}

	[Fact]
	public void TimeLimitMissionSucceedsOnTimeout()
	{
		// With a timeLimit of 30 s, the label reads 21 after 10 s. The reward is still null at 30
		// s and arrives 3.5 s later with time 30. Its lostHP of 25 equals (1 − 0.75) × 100 from
		// the protect target's rate.
		SFSM_Sniper_Zombie m = Build(Story.TimeLimit, new double[] {0, 0, 1});
		m.storyEnemyType = SFSM_Sniper_Zombie.StoryEnemyType.Protect;
		hud.protectTargetHpRate = 0.75f;
		Engine.Run(10, dt);
		Assert.Equal("21", hud.timeLabel.text);
		Engine.Run(20, dt);
		Assert.Null(Reward);
		Engine.Run(3.5f, dt);
		Assert.Equal("score", Application.loadedLevelName);
		Assert.True(Reward.isSuccess && props.successEffect.activeSelf);
		Assert.Equal(new[] {25, 30}, new[] {Reward.lostHP, Reward.time});
	}

	[Fact]
	public void PlayersDeathFailsTheMission()
	{
		SFSM_Sniper_Zombie m = Build(Story.KillAll, new double[] {0, 0, 100});
		Engine.Run(1, dt);
		props.hp = 40;
		// With hp at 40 the reward's lostHP is 60. Failing also counts one death and loads the
		// score level after the same 3.5 s.
		m.OnMissionFailed();
		Engine.Run(3.5f, dt);
		Assert.Equal("score", Application.loadedLevelName);
		Assert.False(Reward.isSuccess);
		Assert.True(props.failEffect.activeSelf);
		Assert.Equal(60, Reward.lostHP);
		Assert.Equal(1, Player.deaths);
	}

	/// <summary>
	/// Records the clock at its start and end hooks.
	/// </summary>
	class Timed : SZEvent
	{
		public float started, ended;
		protected override void OnEventStart() { started = Time.time; }
		protected override void OnEventEnd() { ended = Time.time; }
	}

	[Fact]
	public void EventStartsAtStartTimeEndsAtEndTimeAndThenReportsDone()
	{
		Scene.Fresh();
		GameObject root = Scene.Root("Scene");
		Timed ev = Scene.Add<Timed>(root, "Event");
		ev.startTime = 2;
		ev.endTime = 5;
		root.SetActive(true);
		Engine.Frame(dt);
		float reported = 0;
		ev.OnEventDone = e => reported = e == ev && ev.isDone ? Time.time : -1;
		ev.activeSZEvent();
		Engine.Run(6, dt);
		// Activated at 0.25 s, the event starts 2 s later and ends 5 s later. OnEventDone fires in
		// that same end frame with isDone already true; otherwise reported would read -1.
		Assert.Equal(new[] {2.25f, 5.25f, 5.25f}, new[] {ev.started, ev.ended, reported});
	}

	[Fact]
	public void ScoreScreenShowsKillsHeadshotPercentCashAndLevel()
	{
		SFSM_Sniper_Zombie m = Build(Story.KillAll, new double[] {0, 0, 100});
		Player.level = 4;
		Engine.Frame(dt);
		// Ten shots and ten kills, three of them headshots: the score screen shows 3/10 as "30%",
		// and the level label shows Player.level.
		for (int i = 0; i < 10; i++)
		{
			m.addShot();
			m.addKills(0);
			if (i < 3)
				m.addHeadShot(1);
		}
		GameObject s = Scene.Root("Score");
		ScoreViewController v = s.AddComponent<ScoreViewController>();
		v.killLabel = Scene.Label(s, "Kills");
		v.headShotsLabel = Scene.Label(s, "Headshots");
		v.cashRewardsLabel = Scene.Label(s, "Cash");
		v.levelLabel = Scene.Label(s, "Level");
		v.mSFSM_Sniper_Zombie = m;
		s.SetActive(true);
		Engine.Frame(dt);
		Assert.Equal(new[] {"10", "30%", "10", "4"}, new[] {v.killLabel.text, v.headShotsLabel.text, v.cashRewardsLabel.text, v.levelLabel.text});
	}

	[Fact]
	public void MissionEndsOnlyOnce()
	{
		// a failure in the pause between the last stage and the win
		SFSM_Sniper_Zombie m = Build(Story.KillAll, new double[] {0, 0, 1});
		Engine.Run(2.5f, dt);
		m.addKills(0);
		m.OnMissionFailed();
		Engine.Run(10, dt);
		Assert.False(Reward.isSuccess);
		// The kill made before the failure still counts, and the later win never replaces the
		// failed reward.
		Assert.Equal(1, Player.killZombieCount);
		// a failure after the win
		m = Build(Story.KillAll, new double[] {0, 0, 1});
		Engine.Run(4, dt);
		m.OnMissionFailed();
		// Read at once: a failure after the win leaves the reward successful and adds no death.
		Assert.True(Reward.isSuccess);
		Assert.Equal(0, Player.deaths);
		// the timeout after a failure
		m = Build(Story.TimeLimit, new double[] {0, 0, 1});
		Engine.Run(1, dt);
		m.OnMissionFailed();
		Engine.Run(40, dt);
		Assert.False(Reward.isSuccess);
	}

	[Fact]
	public void EveryTenthKillInAStreakPaysTheStreakTimesTheMissionsCashRate()
	{
		// Kills 4.75 s apart keep the streak going. The tenth kill pays 15, which is 10 times a
		// rate of 1.5 for mission 6, straight into the player's cash. After a 5 s gap the streak
		// restarts at 1.
		SFSM_Sniper_Zombie m = Build(Story.KillAll, new double[] {0, 0, 100});
		m.mission = GameSetting.GetInstance().staticMissionContent.missions[6];
		int cash = Player.resource.cash;
		Engine.Frame(dt);
		for (int i = 0; i < 9; i++)
		{
			m.addKills(0);
			Engine.Run(4.75f, dt);
		}
		Assert.Equal(0, m.cashRewards);
		m.addKills(0);
		Assert.Equal("10", hud.killStreakLabel.text);
		Assert.Equal(15, m.cashRewards);
		Assert.Equal(cash + 15, Player.resource.cash);
		Engine.Run(5, dt);
		m.addKills(0);
		Assert.Equal("1", hud.killStreakLabel.text);
	}

	[Fact]
	public void HeadshotCashIsNeverNegative()
	{
		SFSM_Sniper_Zombie m = Build(Story.KillAll, new double[] {0, 0, 100});
		int cash = Player.resource.cash;
		Engine.Frame(dt);
		// A negative value still counts as a headshot but is clamped to 0 cash; the next 5 is paid
		// in full.
		m.addHeadShot(-4);
		Assert.Equal(new[] {1, 0, cash}, new[] {m.headShotsNum, m.headshotCashRewards, Player.resource.cash});
		m.addHeadShot(5);
		Assert.Equal(new[] {2, 5, cash + 5}, new[] {m.headShotsNum, m.headshotCashRewards, Player.resource.cash});
	}

	[Fact]
	public void StageWaitsForItsActiveEventsOnlyThenClearsFollowTargets()
	{
		// Stage 0 has events ending at 1, 3 and 100, and the one ending at 100 is switched off.
		// The stage moves on after the 3 s event without waiting for it, showing the after words
		// at 3 s and reaching stage 1 by 4.5 s. Both tagged follow targets, with and without
		// ZombieAttractTarget, are removed after that.
		SFSM_Sniper_Zombie m = Build(Story.KillAll, new double[] {1, 0, 1, 0, 3, 0, 100}, new double[] {0, 0, 100});
		m.stateList[0].eventList[2].SetActive(false);
		m.stateList[1].warningFrontWord = true;
		GameObject target = new GameObject("Decoy"), other = new GameObject("Other");
		target.AddComponent<ZombieAttractTarget>();
		target.tag = other.tag = "npc_follow_target";
		Engine.Run(1, dt);
		Assert.Equal("front0", props.missionWordsLabel.text);
		Engine.Run(2, dt);
		Assert.Equal("after0", props.missionWordsLabel.text);
		Assert.Equal(0, m.currentStateIndex);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("npc_follow_target").Length);
		Engine.Run(1.5f, dt);
		Assert.Equal(1, m.currentStateIndex);
		Assert.True(props.warningLabel.gameObject.activeSelf);
		Engine.Run(1, dt);
		Assert.Empty(GameObject.FindGameObjectsWithTag("npc_follow_target"));
	}
}
