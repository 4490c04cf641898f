/*
 * Tests for the GameSetting singleton. Each test starts from Scene.Fresh, which empties
 * PlayerPrefs and loads the bundled files. Most tests then change the live settings and go through
 * Reload, so the asserts read what was written to PlayerPrefs and what the loader repaired on the
 * way back. The loader cases cover unparsable saves under the two save keys, stored tutorial
 * states that are replaced, and migrations gated on versionCode. The other cases cover shop
 * purchases and payment callbacks, equipment slots and weapon hands, mission completion with
 * new-weapon flags, and the daily timer resets.
 */
using System;
using Lantevan.Transport;
using UnityEngine;
using Xunit;

public class GameSettingTests
{
	/// <summary>
	/// Writes the live settings to PlayerPrefs and reads them back. GetInstance is fetched again so
	/// that callers assert on whatever object the reload left as the singleton, not on the one they
	/// passed in.
	/// </summary>
	static GameSetting Reload(GameSetting gs)
	{
		gs.save();
		gs.refreshGameSetting();
		return GameSetting.GetInstance();
	}

	/// <summary>
	/// A local-time tick count as a string, the format the timer fields below are compared against;
	/// stamping a timer with it keeps a same-day check from resetting that timer.
	/// </summary>
	static string Now()
	{
		return DateTime.Now.ToLocalTime().Ticks.ToString();
	}

	[Fact]
	public void FirstStartLoadsBundledFilesReloadReadsTheSaveAndABrokenSaveFallsBack()
	{
		GameSetting gs = Scene.Fresh();
		Assert.Equal(6, gs.weapons.Length);
		Assert.Equal(14, gs.weaponWithName("rifle").weapon.property[2].ammo);
		Assert.Equal("20001", gs.mainWeapon.id);
		Assert.Equal(3, gs.tips.Length);
		// Two grenades (30001) and 7 gold go into the save. After Reload the gold reads 57, and
		// the fallback below reads 50, so the bundled start is 50 gold.
		gs.rewardItems(gs.weaponConfiguration.normalGrenade, 2);
		gs.addGold(7);
		gs = Reload(gs);
		Assert.Equal(57, gs.playerConfiguration.gold);
		Assert.Equal(2, gs.getPackItemNum("30001"));
		// An unparsable player save resets the gold and also the pack to their bundled values, so
		// the two grenades are lost too.
		PlayerPrefs.SetString("PlayerConfigurationKey", "{broken");
		gs.refreshGameSetting();
		gs = GameSetting.GetInstance();
		Assert.Equal(50, gs.playerConfiguration.gold);
		Assert.Equal(0, gs.getPackItemNum("30001"));
		gs.addGold(7);
		gs.save();
		// With a good player save and only the pack key corrupted, just the pack falls back. Gold
		// stays at 57 and the pack holds only the bundled 20001.
		PlayerPrefs.SetString("UserPackKey", "{broken");
		gs.refreshGameSetting();
		gs = GameSetting.GetInstance();
		Assert.Equal(57, gs.playerConfiguration.gold);
		Assert.Equal(1, gs.getPackItemNum("20001"));
	}

	/// <summary>
	/// Each row saves a tutorial state with cash 1 and one extra timeFreeze. On reload the state
	/// jumps to the listed value, and cash and pack size take that row's values, so the 1 cash is
	/// overwritten. For example, 20 becomes 15 with 400 cash and 2 pack items.
	/// </summary>
	[Theory]
	[InlineData(3, 49, 5000, 1)]
	[InlineData(20, 15, 400, 2)]
	[InlineData(40, 28, 3464, 3)]
	public void StoredTutorialSaveRollsBackToItsCheckpointFiles(int state, int expected, int cash, int packItems)
	{
		GameSetting gs = Scene.Fresh();
		gs.playerConfiguration.tutorialsState = state;
		gs.playerConfiguration.cash = 1;
		gs.rewardItems(gs.weaponConfiguration.timeFreeze, 1);
		gs = Reload(gs);
		Assert.Equal(expected, gs.playerConfiguration.tutorialsState);
		Assert.Equal(cash, gs.playerConfiguration.cash);
		Assert.Equal(packItems, gs.userPack.pack.Length);
	}

	/// <summary>
	/// Boundary rows: 14 goes to 49, 15 to 27 go to 15, and 28 to 47 go to 28, while 48 and -1 are
	/// kept. Cash 1 survives exactly when the state is unchanged, which shows whether the stored
	/// save was replaced.
	/// </summary>
	[Theory]
	[InlineData(14, 49)]
	[InlineData(15, 15)]
	[InlineData(16, 15)]
	[InlineData(27, 15)]
	[InlineData(28, 28)]
	[InlineData(29, 28)]
	[InlineData(47, 28)]
	[InlineData(48, 48)]
	[InlineData(-1, -1)]
	public void TutorialRangesEndExactlyAtTheirCheckpoints(int state, int expected)
	{
		GameSetting gs = Scene.Fresh();
		gs.playerConfiguration.tutorialsState = state;
		gs.playerConfiguration.cash = 1;
		PlayerConfiguration pc = Reload(gs).playerConfiguration;
		Assert.Equal(expected, pc.tutorialsState);
		Assert.Equal(state == expected, pc.cash == 1);
	}

	[Fact]
	public void OldSaveShiftsMissionProgressClearsListsAndTakesTheBundledVersion()
	{
		PlayerConfiguration pc = Scene.Fresh().playerConfiguration;
		// Version 4 is below every migration step. The flags at 2 and 3 move to 7 and 8, the
		// entries before them all read true, both lists are cleared, and the code is raised to the
		// bundled 14.
		pc.versionCode = 4;
		pc.missionPrecess = new bool[] { true, true, false, true };
		pc.spinnerItemList = new string[] { "30001" };
		pc.lastUpdateSpinTime = Now();
		pc.missionInfoList = new PlayerConfiguration.MissionInfo[] { new PlayerConfiguration.MissionInfo() };
		pc = Reload(GameSetting.GetInstance()).playerConfiguration;
		Assert.Equal(new bool[] { true, true, true, true, true, true, true, false, true }, pc.missionPrecess);
		Assert.Null(pc.spinnerItemList);
		Assert.Null(pc.missionInfoList);
		Assert.Equal(14, pc.versionCode);
	}

	/// <summary>
	/// The spinner list is kept from version 6 and the mission info list only at 14. passed drops
	/// to 1 at version 4 so index 2 still reads false after the shift; in the fact above, two
	/// passed entries turned index 2 true.
	/// </summary>
	[Theory]
	[InlineData(4, 1, false, false)]
	[InlineData(5, 2, false, false)]
	[InlineData(6, 2, true, false)]
	[InlineData(13, 2, true, false)]
	[InlineData(14, 2, true, true)]
	public void MigrationStepsApplyOnlyBelowTheirVersion(int version, int passed, bool spinnerKept, bool infoKept)
	{
		PlayerConfiguration pc = Scene.Fresh().playerConfiguration;
		pc.versionCode = version;
		pc.missionPrecess = new bool[] { passed > 0, passed > 1, false };
		pc.spinnerItemList = new string[] { "30001" };
		// A same-day stamp, so that the daily spinner reset cannot clear the list and only a
		// migration step can.
		pc.lastUpdateSpinTime = Now();
		pc.missionInfoList = new PlayerConfiguration.MissionInfo[] { new PlayerConfiguration.MissionInfo() };
		pc = Reload(GameSetting.GetInstance()).playerConfiguration;
		Assert.False(pc.missionPrecess[2]);
		Assert.Equal(spinnerKept, pc.spinnerItemList != null);
		Assert.Equal(infoKept, pc.missionInfoList != null);
	}

	[Fact]
	public void ShopBuysPaysAndGrantsTheFirstPurchaseBonusOnce()
	{
		GameSetting gs = Scene.Fresh();
		WeaponConfiguration wc = gs.weaponConfiguration;
		// Every purchase and payment below must report success. The balances and counts checked
		// after Reload prove that each one was written to the save, not only applied in memory.
		Assert.True(gs.buyCharacter(wc.bulletProofs[0]));
		Assert.True(gs.buyItems(wc.normalGrenade, 2));
		Assert.True(gs.unlockSlot(gs.playerConfiguration.rightWeapon));
		Assert.True(gs.buyAmmo(gs.weaponWithName("electricSaw")));
		Assert.True(gs.buyAmmo(gs.mainWeapon));
		gs.addCash(600);
		gs.addResource(new Resource(1, 0));
		Assert.True(gs.weaponWithName("hunter").buy());
		Assert.True(gs.canShowVungle());
		gs.OnPaySuccess("gold_small");
		gs.OnPaySuccess("special_pack");
		Assert.True(gs.canShowAds);
		// Vungle is shown before the ads are removed. Setting adsRemovePurchased switches off both
		// canShowAds and canShowVungle, even after the gold_small and special_pack payments.
		FTAdSetting.adsRemovePurchased = true;
		Assert.False(gs.canShowAds);
		Assert.False(gs.canShowVungle());
		gs = Reload(gs);
		PlayerConfiguration pc = gs.playerConfiguration;
		Assert.Equal(new int[] { 221, 20100, 100 }, new int[] { pc.gold, pc.cash, pc.oil });
		Assert.Equal(1, pc.rightWeapon.unlockState);
		Assert.True(pc.shouldShowSwitchBtnHelper);
		// special_pack records a purchase time, so the field no longer reads "0".
		Assert.NotEqual("0", pc.lastSpecialOffBuyTime);
		Assert.Equal(110, gs.GetPackItem("20001").ammo);
		Assert.True(gs.weaponWithName("hunter").hasWeapon());
		Assert.Equal(1, gs.getPackItemNum("40001"));
		Assert.Equal(1, gs.getPackItemNum("41001"));
		Assert.Equal(5, gs.getPackItemNum("30001"));
	}

	/// <summary>
	/// 40003 costs 30 gold apiece. 60 gold buys two exactly, 59 does not, and 29 fails even with
	/// 9999 cash. 40001 stays out of reach at 999 cash, even with 9999 gold. A failed buy leaves
	/// the pack empty and the balances unchanged.
	/// </summary>
	[Theory]
	[InlineData(29, 9999, "40003", 1, false)]
	[InlineData(60, 0, "40003", 2, true)]
	[InlineData(59, 9999, "40003", 2, false)]
	[InlineData(9999, 999, "40001", 1, false)]
	public void BuyingNeedsBothGoldAndCashForTheWholeCount(int gold, int cash, string id, int num, bool bought)
	{
		GameSetting gs = Scene.Fresh();
		gs.playerConfiguration.resource = new Resource(gold, cash);
		Assert.Equal(bought, gs.buyItems(gs.bulletProofWithId(id), num));
		Assert.Equal(bought ? num : 0, gs.getPackItemNum(id));
		Assert.Equal(bought ? gold + cash - 30 * num : gold + cash, gs.playerConfiguration.gold + gs.playerConfiguration.cash);
	}

	/// <summary>
	/// Cash starts at 5000, and the "cutoff" pref caches the last answer. With a null cutoff,
	/// cash_small pays 5000 and stores 0. With "1", cash_large pays 39000 and stores 1. With
	/// "ERROR", the cached value decides: 6000 when it was 1, and 5000 when it was 0.
	/// </summary>
	[Theory]
	[InlineData(null, 1, "cash_small", 5000)]
	[InlineData("1", 0, "cash_large", 39000)]
	[InlineData("ERROR", 1, "cash_small", 6000)]
	[InlineData("ERROR", 0, "cash_small", 5000)]
	public void CutOffMultipliesThePaymentAndErrorReusesTheCachedAnswer(string cutoff, int cached, string sku, int gain)
	{
		GameSetting gs = Scene.Fresh();
		PlayerPrefs.SetInt("cutoff", cached);
		FTAdSetting.cutoff = cutoff;
		gs.OnPaySuccess(sku);
		Assert.Equal(5000 + gain, gs.playerConfiguration.cash);
		Assert.Equal(gain == 5000 ? 0 : 1, PlayerPrefs.GetInt("cutoff"));
	}

	[Fact]
	public void EquipmentChoicesAreSavedByEachEquipAndFoundById()
	{
		GameSetting gs = Scene.Fresh();
		WeaponConfiguration wc = gs.weaponConfiguration;
		gs.secondWeapon = gs.weaponWithId("20003");
		gs.equipCharacter(wc.bulletProofs[1]);
		// tryEquipCharacter leaves the armour on 40002 here, while the glove try below does take
		// effect.
		gs.tryEquipCharacter(wc.bulletProofs[0]);
		gs.tryEquipCharacter(wc.gloves[0]);
		gs.equipCharacter(wc.goldenClip);
		gs.equipItem(gs.GetItemWithId("30004"), 1);
		gs.addPackItem(new UserPack.PackItem("30005", 4, 0));
		gs.equipGrenade(wc.highGrenade);
		// refreshGameSetting runs with no save before it, so every choice checked below must have
		// been saved by the equip call that made it.
		gs.refreshGameSetting();
		gs = GameSetting.GetInstance();
		PlayerConfiguration pc = gs.playerConfiguration;
		Assert.Equal("AK47_2", gs.secondWeapon.name);
		Assert.Equal(new string[] { "40002", "41001", "42001", "30004", "30002" },
			new string[] { pc.bulletProof.itemId, pc.glove.itemId, pc.goldenClip.itemId, pc.itemSlots[1].itemId, pc.grenade.itemId });
		Assert.Equal(4, gs.GetPackItem("30005").num);
		Assert.Equal("Grip Gloves", gs.gloveWithId("41002").name);
		Assert.Equal("Heavy Armor", gs.bulletProofWithId("40003").name);
		// GetItemWithId does not resolve the armour id 40001, while the armour and glove lookups
		// do.
		Assert.Null(gs.GetItemWithId("40001"));
	}

	/// <summary>
	/// Moving a weapon into the hand that holds the other one swaps the two. Assigning the weapon a
	/// hand already holds changes nothing. The equipped ids land in leftWeapon for the main hand
	/// and rightWeapon for the second.
	/// </summary>
	[Fact]
	public void HandsNeverHoldTheSameWeaponAndSwapWhenGivenTheOther()
	{
		GameSetting gs = Scene.Fresh();
		UserWeapon rifle = gs.mainWeapon, ak = gs.weaponWithName("AK47_2"), saw = gs.weaponWithName("electricSaw");
		gs.secondWeapon = ak;
		gs.mainWeapon = ak;
		Assert.Equal(new UserWeapon[] { ak, rifle }, new UserWeapon[] { gs.mainWeapon, gs.secondWeapon });
		gs.secondWeapon = ak;
		Assert.Equal(new UserWeapon[] { rifle, ak }, new UserWeapon[] { gs.mainWeapon, gs.secondWeapon });
		gs.mainWeapon = saw;
		gs.mainWeapon = saw;
		Assert.Equal(new UserWeapon[] { saw, ak }, new UserWeapon[] { gs.mainWeapon, gs.secondWeapon });
		Assert.Equal("20006", gs.playerConfiguration.leftWeapon.itemId);
		Assert.Equal("20003", gs.playerConfiguration.rightWeapon.itemId);
	}

	[Fact]
	public void AnItemMovesBetweenSlotsAndAnEmptyItemClearsOnlyItsSlot()
	{
		GameSetting gs = Scene.Fresh();
		WeaponConfiguration wc = gs.weaponConfiguration;
		PlayerConfiguration.EquipSlot[] slots = gs.playerConfiguration.itemSlots;
		gs.equipItem(wc.healthRecover, 0);
		gs.equipItem(wc.timeFreeze, 1);
		// healthRecover (30004) moves from slot 0 to slot 1 and replaces timeFreeze there, leaving
		// slot 0 empty.
		gs.equipItem(wc.healthRecover, 1);
		Assert.Equal(new string[] { "", "30004", "", "" }, Array.ConvertAll(slots, s => s.itemId));
		gs.equipItem(wc.timeFreeze, 0);
		// An item with an empty id clears only slot 1. Index 4 is past the four slots and changes
		// nothing, so timeFreeze (30005) stays alone in slot 0.
		gs.equipItem(new WeaponConfiguration.ShopItem { id = "" }, 1);
		gs.equipItem(wc.headLargen, 4);
		Assert.Equal(new string[] { "30005", "", "", "" }, Array.ConvertAll(slots, s => s.itemId));
	}

	[Fact]
	public void CompletingAMissionMarksItCountsRepeatsPrunesItsInfoAndFlagsNewWeapons()
	{
		GameSetting gs = Scene.Fresh();
		// a save from before the last missions were added
		gs.playerConfiguration.missionPrecess = new bool[3];
		// After the reload, index 8 can be set, so the loader lengthened the three-entry array.
		gs = Reload(gs);
		PlayerConfiguration pc = gs.playerConfiguration;
		PlayerConfiguration.MissionInfo other = new PlayerConfiguration.MissionInfo { index = 3 };
		pc.missionInfoList = new PlayerConfiguration.MissionInfo[] { new PlayerConfiguration.MissionInfo { index = 2 }, other };
		// The second completion of mission 2 counts as a repeat, giving a total of 2 and an
		// additional count of 1. Each completion prunes the info entry with index 2, which leaves
		// only other.
		gs.completeMission(gs.staticMissionContent.missions[2]);
		gs.completeMission(gs.staticMissionContent.missions[2]);
		Assert.True(pc.missionPrecess[2]);
		Assert.Equal(new int[] { 2, 1 }, new int[] { pc.completeMissionsCount, pc.additionCompleteMissionCount });
		Assert.Equal(new PlayerConfiguration.MissionInfo[] { other }, pc.missionInfoList);
		Assert.Equal(2, pc.dailyTaskRecords[(int)DailyTaskController.Type.COMPLETEMISSION]);
		// Going from level 1 to 2 unlocks AK47_2 and zuolun_2. hasNewWeapon stays true until both
		// have been marked as not new.
		UserWeapon ak = gs.checkNewWeapon(1, 2), revolver = gs.weaponWithName("zuolun_2");
		Assert.Equal("AK47_2", ak.name);
		Assert.True(gs.isNewWeapon(revolver));
		gs.setNotNewWeapon(ak);
		Assert.False(gs.isNewWeapon(ak));
		Assert.True(gs.hasNewWeapon());
		gs.setNotNewWeapon(revolver);
		Assert.False(gs.hasNewWeapon());
		gs.completeMission(gs.staticMissionContent.missions[8]);
		Assert.True(pc.missionPrecess[8]);
	}

	/// <summary>
	/// Rows: nothing is unlocked above level 0 up to 1; hunter alone is unlocked above 2 up to 3;
	/// five weapons, hunter first, above 1 up to 5. A repeat call with the same levels returns
	/// null.
	/// </summary>
	[Theory]
	[InlineData(0, 1, null, 0)]
	[InlineData(2, 3, "hunter", 1)]
	[InlineData(1, 5, "hunter", 5)]
	public void NewWeaponsAreTheUnownedOnesUnlockedAboveTheOldLevelUpToTheNew(int oldLevel, int newLevel, string first, int count)
	{
		GameSetting gs = Scene.Fresh();
		UserWeapon w = gs.checkNewWeapon(oldLevel, newLevel);
		Assert.Equal(first, w == null ? null : w.name);
		Assert.Equal(count, gs.playerConfiguration.newWeapons == null ? 0 : gs.playerConfiguration.newWeapons.Length);
		Assert.Null(gs.checkNewWeapon(oldLevel, newLevel));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DailyTimersResetOnANewCalendarDayOnly(bool newDay)
	{
		GameSetting gs = Scene.Fresh();
		PlayerConfiguration pc = gs.playerConfiguration;
		// Yesterday's stamp for the newDay rows; otherwise now, which is the same calendar day.
		string stamp = newDay ? DateTime.Now.AddDays(-1).ToLocalTime().Ticks.ToString() : Now();
		pc.lastUpdateSpinTime = pc.specialOffStartTime = pc.lastVungleTime = pc.lastDailyTaskTime = stamp;
		pc.spinnerItemList = new string[] { "30001" };
		pc.freeShuffleCount = 150;
		pc.additionCompleteMissionCount = 10;
		pc.specialOffDurationMin = 200;
		pc.vungleTimes = 6;
		gs.dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
		// On a new day: the spinner list is cleared, freeShuffleCount drops from 150 to 99, the
		// special offer pops up with under 120 minutes, Vungle is allowed again, the daily task
		// records are cleared and all four stamps are rewritten. On the same day none of these
		// change.
		gs.checkTime();
		gs.checkVungleTime();
		Assert.Equal(newDay, pc.spinnerItemList == null);
		Assert.Equal(newDay ? 99 : 150, pc.freeShuffleCount);
		Assert.Equal(newDay, gs.needPopupSpecialOff);
		Assert.Equal(newDay, pc.specialOffDurationMin < 120);
		Assert.Equal(newDay, gs.canShowVungle());
		Assert.Equal(newDay, pc.dailyTaskRecords == null);
		Assert.All(new string[] { pc.lastUpdateSpinTime, pc.specialOffStartTime, pc.lastVungleTime, pc.lastDailyTaskTime },
			s => Assert.Equal(newDay, s != stamp));
	}
}
