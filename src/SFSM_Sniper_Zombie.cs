/*
 * Runs a scripted mission as an ordered list of states, each holding event objects, and keeps the
 * score. Start places the player, picks the enemy tag and starts OnChangeNextState, which shows a
 * state's words, waits its delay and then activates its events with OnEventDone as their callback.
 * Once every active event of the current state reports done, OnEventDone clears follow targets and
 * advances. The mission ends when states run out (KillAll), when the time limit passes in Update
 * (TimeLimit), or through OnMissionFailed; each path is guarded by isOver, builds a MissionReward
 * for LevelController and loads the score scene after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SFSM_Sniper_Zombie : MonoBehaviour {
	public StoryController storyController;
	public int _fkInstanceID;
	public Vector3 initPlayerPosition;
	public Quaternion initPlayerRotaion;
	public Vector3 initLookAtTargetPosition;
	private bool isWin;
	/// <summary>
	/// States run in list order; currentStateIndex points at the one whose events are live.
	/// </summary>
	public List<State> stateList;

	public StaticMissionContent.Mission mission;

	/// <summary>
	/// Holds -1 until the first OnChangeNextState call moves it to 0.
	/// </summary>
	public int currentStateIndex;
	
	private PlayerPropsManager playerPropsManager;
	
	//score
	[HideInInspector]
	public int killZombieNum;
	[HideInInspector]
	public int headShotsNum;
	[HideInInspector]
	public int totalShotsNum;
	[HideInInspector]
	public int cashRewards;
	/// <summary>
	/// Summed by addHeadShot and reported in the reward apart from cashRewards.
	/// </summary>
	public int headshotCashRewards;
	[HideInInspector]
	public int exp;
	/// <summary>
	/// Player sets the enemy tag to "Player" and takes lost HP from the player's damage; Protect
	/// uses "ZombieEnemy" and the protected target's HP rate.
	/// </summary>
	public StoryEnemyType storyEnemyType;
	public StoryType storyType;
	//time limit
	public float timeLimit;
	/// <summary>
	/// Time.time when Start ran; every elapsed time and the remaining time are measured from it.
	/// </summary>
	public float startTime;
	public int  sumZombie;
	public string[] zombieTypes;
	
	/// <summary>
	/// Set by whichever ending path runs first, so the reward is built and the score scene loaded
	/// only once.
	/// </summary>
	public bool isOver;
	
	/// <summary>
	/// Time of the previous kill; a kill within 5 seconds of it extends the streak.
	/// </summary>
	private float lastCheckKillStreakTime;
	private int killStreak;
	
	
	public enum StoryEnemyType{Player,Protect}
	
	public enum StoryType{ KillAll,TimeLimit}
	
	
	[Serializable]
	public class State{
		
		public List<GameObject> eventList;
		
		/// <summary>
		/// Seconds between showing the front words and showing the after words and activating the
		/// events.
		/// </summary>
		public double deltaTime;
		
		public List<string> missionFrontWords;
		
		public List<string> missionAfterWords;
		
		public bool warningFrontWord;
		
		public bool warningAfterWord;
		
		public State()
		{
			eventList = new List<GameObject>();
			missionFrontWords = new List<string>();
			missionAfterWords = new List<string>();
		}
	}
	
	// Use this for initialization
	void Awake () {
		
	}
	
	void Start(){
		
		GameObject.Find("!!!FPS Player Main").transform.position = initPlayerPosition;
		GameObject.Find("!!!FPS Player Main").transform.rotation = initPlayerRotaion;
		GameObject.Find("LookAtTarget").transform.position = initLookAtTargetPosition;
		
		GameObject.Find("FPS Camera").GetComponent<SmoothMouseLook>().resetRotation();
		
		// Starts below zero so the first OnChangeNextState moves to state 0.
		currentStateIndex = -1;
		
		playerPropsManager = GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>();
		
		// The coroutine runs up to its first yield at once, so the first state's front words
		// appear now, while its events wait for its delay.
		StartCoroutine(OnChangeNextState());
		
		//if story Enemy is player
		if(storyEnemyType == StoryEnemyType.Player)
		{
			//change enemy tag to player
			playerPropsManager.enemyTag = "Player";
		}
		//if story Enemy is protect
		else{
			//change enemy tag to zombie enemy
			playerPropsManager.enemyTag = "ZombieEnemy";
		}
		
		startTime = Time.time;
		Transform t =  transform.Find("AdditionalObject");
		if(t  != null)
		{
			t.gameObject.SetActive(true);
		}
		StartCoroutine (updateMissionTime ());
		if (storyController != null) {
			// Pushes the starting kill count and time so the display is filled before the first
			// one-second tick of updateMissionTime.
			storyController.OnUpdateKillNum (killZombieNum, sumZombie);
		}
		if(storyController != null)
		{
			storyController.OnUpdateTime(timeLimit - (Time.time - startTime));
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		// Outlasting the limit counts as success: with timeLimit 60 and startTime 10, the first
		// frame after Time.time passes 70 ends the mission.
		if(storyType == StoryType.TimeLimit && Time.time - startTime > timeLimit && !isOver)
		{
			GameSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
			GameSetting.GetInstance().playerConfiguration.shootHeadCount += headShotsNum;
			
			MissionReward r = new MissionReward();
			if(storyEnemyType == StoryEnemyType.Player)
			{
				r.lostHP = playerPropsManager.getDamageReceiveRate();
			}
			else
			{
				// A protected target at 0.75 of its HP gives (int)(100 * 0.25) = 25.
				r.lostHP = (int)(100*(1 - storyController.protectTargetHpRate));
			}
			r.isSuccess = true;
			r.resource.gold = 0;
			r.resource.cash = cashRewards;
			r.headshots = headShotsNum;
			r.kills = killZombieNum;
			r.headshotCash = headshotCashRewards;
			r.exp = exp;
			r.mission = mission;
			// Elapsed seconds, truncated to a whole number.
			r.time = (int)(Time.time - startTime);
			LevelController.GetInstance().transmitObject = r;
			playerPropsManager.ShowSuccessEffect();
			StartCoroutine(LoadScoreLevelDelay(3f));
			isOver = true;
		}
		
	}
	
	public void OnEventDone(SZEvent ev)
	{
		Debug.Log("SFSM OnEvent Done :"+ev._fkInstanceID);
		
		// The callback is assumed to come from an event of the current state, since that is the
		// only state whose events get this method.
		State state = stateList[currentStateIndex];
		bool hasNextState = true;
		foreach(GameObject go in state.eventList)
		{
			if(go != null)
			{
				SZEvent _ev = go.GetComponent<SZEvent>();
				Debug.Log("SFSM Checking isDone:"+_ev.gameObject.name+" isDone:"+_ev.isDone);
				// Inactive objects are skipped when a state starts, so they never finish and are
				// not waited for here.
				if(!_ev.isDone && go.activeSelf)
				{
					hasNextState = false;
				}
				
			}
			else
			{
				Debug.LogError("get gameobject null:"+go);
			}

		}
		if(hasNextState)
		{
			Debug.Log("Change TO Next State");
			// Follow targets left from the finished state are removed before the next one begins.
			GameObject[] targetObjects = GameObject.FindGameObjectsWithTag("npc_follow_target");
			if(targetObjects != null && targetObjects.Length > 0)
			{
				for(int i=targetObjects.Length-1;i>=0;i--)
				{
					GameObject go = targetObjects[i];
					if(go.GetComponent<ZombieAttractTarget>() != null)
					{
						// The die coroutine is started on this component, so it runs on this
						// object rather than on the target.
						StartCoroutine(go.GetComponent<ZombieAttractTarget>().die());
					}
					else
					{
						Destroy(go);
					}
				}
			}
			StartCoroutine(OnChangeNextState());
		}
	}
	
	public IEnumerator OnChangeNextState()
	{
		
		Debug.Log("On Changed To :"+currentStateIndex+" stateList:"+stateList.Count);
		// If another state exists, move to it; otherwise the mission may end.
		if(currentStateIndex+1<stateList.Count){
			currentStateIndex++;
			
			State newState = stateList[currentStateIndex];

			if(newState.missionFrontWords != null && newState.missionFrontWords.Count > 0)
			{
				playerPropsManager.showMissionWords(newState.missionFrontWords.ToArray());
			}
			if(newState.warningFrontWord)
			{
				playerPropsManager.showWarningWord(null);
			}
			
			// Events are activated only after this wait and after the after words are shown.
			yield return new WaitForSeconds((float)(newState.deltaTime));
			
			if(newState.missionAfterWords != null && newState.missionAfterWords.Count > 0)
			{
				playerPropsManager.showMissionWords(newState.missionAfterWords.ToArray());
			}
			if(newState.warningAfterWord)
			{
				playerPropsManager.showWarningWord(null);
			}
			
			foreach(GameObject go in newState.eventList)
			{
				if(go != null)
				{
					if(go.activeSelf)
					{
						SZEvent ev = go.GetComponent<SZEvent>();
						// Each event gets the mission and this callback before activation, so its
						// completion reports back to OnEventDone.
						ev.mission = mission;
						ev.OnEventDone = OnEventDone;
						ev.activeSZEvent();
					}
				}
			}
		}
		else if(!isOver && storyType != StoryType.TimeLimit)
		{
			// Only KillAll stories end here, since TimeLimit stories end in Update. isOver is
			// checked again after the wait because a failure may have ended the mission in the
			// meantime.
			yield return new WaitForSeconds(2f);
			if(isOver) yield break;
			Debug.Log("Has No Next State:"+exp);
			//display result,won
			isWin = true;
			GameSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
			GameSetting.GetInstance().playerConfiguration.shootHeadCount += headShotsNum;
			
			MissionReward r = new MissionReward();
			if(storyEnemyType == StoryEnemyType.Player)
			{
				r.lostHP = playerPropsManager.getDamageReceiveRate();
			}
			else
			{
				r.lostHP = (int)(100*(1 - storyController.protectTargetHpRate));
			}
			r.isSuccess = true;
			r.resource.gold = 0;
			r.resource.cash = cashRewards;
			r.headshots = headShotsNum;
			r.kills = killZombieNum;
			r.headshotCash = headshotCashRewards;
			r.exp = exp;
			r.mission = mission;
			r.time = (int)(Time.time - startTime);
			isOver = true;
			LevelController.GetInstance().transmitObject = r;
			playerPropsManager.ShowSuccessEffect();
			StartCoroutine(LoadScoreLevelDelay(3.5f));
		}
		yield return null;
	}
	
	
	void OnGUI(){
	}
	
	public void addKills(int sexp)
	{
		// Without a storyController, kills are not counted at all.
		if(storyController == null)
		{
			return;
		}
		killZombieNum++;
		
		if(storyController != null)
		{
			storyController.OnUpdateKillNum(killZombieNum,sumZombie);
		}
		//kill streak
		if(Time.time - lastCheckKillStreakTime < 5)
		{
			killStreak++;
		}
		else
		{
			killStreak = 1;
		}
		storyController.updateKillStreak(killStreak);
		//10 kills for a streak
		if(killStreak%10 == 0)
		{
			this.addCash(killStreak);
		}
		// Measured from the previous kill, not from the start of the streak.
		lastCheckKillStreakTime = Time.time;
		
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
		
	}
	
	public void addHeadShot(int cash)
	{
		// A negative amount becomes 0, but the headshot is still counted.
		if(cash<=0)
		{
			cash = 0;
		}
		headShotsNum++;
		headshotCashRewards += cash;
		GameSetting.GetInstance().addCash(cash);
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
	}
	
	public void addShot()
	{
		// Denominator of the headshot percentage shown by ScoreViewController.
		totalShotsNum++;
	}
	
	public void addCash(int cash)
	{
		// The cast truncates: 7 * 1.5 = 10.5 pays 10.
		cash = (int)(cash*mission.zombieCashRate);
		cashRewards += cash;
		GameSetting.GetInstance().addCash(cash);
	}
	
	public void OnMissionFailed()
	{
		// Acts only after Start has set playerPropsManager and before any other ending; deaths are
		// counted on this path only.
		if(playerPropsManager != null && !isOver)
		{
			GameSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
			GameSetting.GetInstance().playerConfiguration.deaths ++;
			GameSetting.GetInstance().playerConfiguration.shootHeadCount += headShotsNum;
			
			MissionReward r = new MissionReward();
			if(storyEnemyType == StoryEnemyType.Player)
			{
				r.lostHP = playerPropsManager.getDamageReceiveRate();
			}
			else
			{
				r.lostHP = (int)(100*(1 - storyController.protectTargetHpRate));
			}
			
			r.isSuccess = false;
			r.resource.gold = 0;
			r.resource.cash = cashRewards;
			r.headshots = headShotsNum;
			r.kills = killZombieNum;
			r.exp = exp;
			r.mission = mission;
			r.time = (int)(Time.time - startTime);
			//add additional
			r.headshotCash = headshotCashRewards;
			
			isOver = true;
			playerPropsManager.ShowFailEffect();
			LevelController.GetInstance().transmitObject = r;
			StartCoroutine(LoadScoreLevelDelay(3.5f));
		}
	}
	
	IEnumerator updateMissionTime()
	{
		// Without a storyController the coroutine ends at once; otherwise it pushes the remaining
		// time every second until this object is destroyed or deactivated, and that value goes
		// below zero once the limit passes.
		if(storyController != null)
		{
			while(true){
				
				yield return new WaitForSeconds(1.0f);
				storyController.OnUpdateTime(timeLimit - (Time.time - startTime));
			}
		}
	}
	
	IEnumerator LoadScoreLevelDelay(float time)
	{
		yield return new WaitForSeconds(time);
		// The player object is told to exit before the "score" scene is loaded with the level
		// stack cleared.
		playerPropsManager.OnGameExit();
		LevelController.GetInstance().loadLevelWithClearStack ("score");
	}
}
