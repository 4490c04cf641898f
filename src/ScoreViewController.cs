/*
 * Fills score labels from the assigned mission controller once at start; if none is assigned, the
 * labels are left as they are.
 */
using UnityEngine;

public class ScoreViewController : MonoBehaviour {
	public UILabel killLabel;
	public UILabel headShotsLabel;
	public UILabel cashRewardsLabel;
	public UILabel levelLabel;
	public UILabel judgeLabel;
	[HideInInspector]
	public SFSM_Sniper_Zombie mSFSM_Sniper_Zombie;
	// Use this for initialization
	void Start () {
		
		if(mSFSM_Sniper_Zombie != null)
		{
			killLabel.text = mSFSM_Sniper_Zombie.killZombieNum.ToString();
			if(mSFSM_Sniper_Zombie.totalShotsNum > 0)
			{
				// The integer division rounds down: 7 headshots out of 20 shots give 700 / 20 =
				// "35%". With no shots the label reads "0".
				headShotsLabel.text = (100*mSFSM_Sniper_Zombie.headShotsNum/mSFSM_Sniper_Zombie.totalShotsNum).ToString()+"%";
			}else{
				headShotsLabel.text = "0";
			}
			
			cashRewardsLabel.text = mSFSM_Sniper_Zombie.cashRewards.ToString();
			levelLabel.text = GameSetting.GetInstance().playerConfiguration.GetLevel().ToString();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
