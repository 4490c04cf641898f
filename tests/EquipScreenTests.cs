/*
 * Drives the equip screen end to end on the engine stubs. Each test sets player state through gs,
 * builds the screen in Open, then acts only through the messages its buttons would send. Open
 * wires every EquipManagerLogic reference to generated children and runs one frame, so Start fills
 * the table. Press and Confirm each end with a frame, so a dialog closed with Destroy is gone
 * before the next check. The remaining helpers read state back as strings: cell icons, equipped
 * marks, the selected frame and dialog labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The equip screen's six jobs, then the rules they rest on.
/// </summary>
public class EquipScreenTests
{
	/// <summary>
	/// Eleven slots, in the order the icon and selection checks join them. ItemSlots takes the four
	/// after the two weapon slots, item1Slot to item4Slot, in the order that items and
	/// itemsNumController are indexed.
	/// </summary>
	static readonly string[] SlotNames = {"mainWeaponSlot", "secondWeaponSlot", "item1Slot", "item2Slot", "item3Slot",
		"item4Slot", "grenadeSlot", "bulletProofSlot", "gloveSlot", "goldenClipSlot", "goldenBulletSlot"};
	static readonly string[] ItemSlots = SlotNames.Skip(2).Take(4).ToArray();

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from its own Scene.Fresh
	/// state and empty slot maps.
	/// </summary>
	GameSetting gs = Scene.Fresh();
	EquipManagerLogic m;
	TopBarLogic bar;
	Dictionary<string, UISprite> frame = new Dictionary<string, UISprite>(), icon = new Dictionary<string, UISprite>();

	WeaponConfiguration wc
	{
		get { return gs.weaponConfiguration; }
	}

	// The slots (a frame sprite, an icon child), the table in its panel, the top bar, the camera the
	// dialogs open under and the prefabs; Start runs in the first frame.
	void Open()
	{
		GameObject root = Scene.Root("Equip");
		m = Scene.Add<EquipManagerLogic>(root, "EquipManager");
		m.lastForceSlotName = "";
		foreach (string n in SlotNames) {
			frame[n] = Scene.Add<UISprite>(root, n);
			icon[n] = Scene.Add<UISprite>(frame[n].gameObject, "icon");
			// mainWeaponSlot's icon is mainWeaponSprite, and so on.
			FieldInfo f = typeof(EquipManagerLogic).GetField(n.Replace("Slot", "Sprite"));
			// GetField(string) finds public fields only; a slot whose name gives no field keeps an
			// icon that is not handed to the manager.
			if (f != null)
				f.SetValue(m, icon[n]);
		}
		m.defaultForceGameObject = frame["mainWeaponSlot"].gameObject;
		m.secondWeaponSlot = frame["secondWeaponSlot"].gameObject;
		m.items = ItemSlots.Select(n => icon[n]).ToArray();
		m.itemSlots = ItemSlots.Select(n => frame[n].gameObject).ToArray();
		// Each count controller is a child of its slot's frame, in ItemSlots order, so
		// itemsNumController[0] belongs to item1Slot.
		m.itemsNumController = ItemSlots.Select(n => Make<EuiqpItemNumController>(frame[n].gameObject)).ToArray();
		m.greneradeNumController = Make<EuiqpItemNumController>(frame["grenadeSlot"].gameObject);
		m.panel = Scene.Add<UIPanel>(root, "Panel");
		m.table = Scene.Add<UIGrid>(m.panel.gameObject, "Table");
		m.scrollBar = Scene.Add<UIScrollBar>(root, "ScrollBar");
		// Confirm and Dialog read dialogs back from this transform's children, with the newest
		// last.
		m.CameraObject = Scene.Child(root, "Camera").transform;
		bar = Make<TopBarLogic>(root);
		// It starts hidden, so the tests asserting it is active show that the screen turned it on
		// when leaving for another level.
		bar.loadingObject.SetActive(false);
		m.topBar = bar.gameObject;
		GameObject prefabs = Scene.Child(root, "Prefabs");
		m.weaponCell = Make<EquipTableWeaponCell>(prefabs).gameObject;
		m.itemCell = Make<EquipTableItemCell>(prefabs).gameObject;
		m.characterCell = Make<EquipCharacterCell>(prefabs).gameObject;
		m.buyConfirmObject = Make<BuyConfirmLogic>(prefabs).transform;
		m.itemBuyConfirm = Make<ShopItemBuyConfirm>(prefabs).transform;
		m.characterBuyConfirm = Make<ShopCharacterBuyConfirm>(prefabs).transform;
		m.unlockItemSlotConfirm = Make<UnlockItemConfirm>(prefabs).transform;
		m.compareGameObject = Make<EquipWeaponCompareManager>(prefabs).gameObject;
		m.luckOfMoneyGameObject = Make<LuckOfMoneyController>(prefabs).gameObject;
		// SetActive runs Engine.AwakeTree, giving Awake to any component in the tree not yet
		// awoken, now that every reference is set; the frame then calls each Start.
		root.SetActive(true);
		Engine.Frame(0.02f);
	}

	// A component whose labels, sprites, objects and six-label arrays are children named as fields.
	static T Make<T>(GameObject parent) where T : Component
	{
		// Only public fields are filled. A UILabel[] field named x gets labels x0 to x5, and
		// fields of other types stay at their defaults.
		T c = Scene.Add<T>(parent, typeof(T).Name);
		GameObject go = c.gameObject;
		foreach (FieldInfo f in typeof(T).GetFields()) {
			Type t = f.FieldType;
			if (t == typeof(UILabel[]))
				f.SetValue(c, Enumerable.Range(0, 6).Select(i => Scene.Label(go, f.Name + i)).ToArray());
			else if (t == typeof(UILabel))
				f.SetValue(c, Scene.Label(go, f.Name));
			else if (t == typeof(UISprite))
				f.SetValue(c, Scene.Add<UISprite>(go, f.Name));
			else if (t == typeof(GameObject))
				f.SetValue(c, Scene.Child(go, f.Name));
		}
		return c;
	}

	void Focus(string slot)
	{
		// A locked slot opens an unlock dialog here instead of moving the selection, as the unlock
		// tests check.
		m.SetForceSlot(frame[slot].gameObject, slot);
	}

	// A button's press, then the frame that carries out a dialog's Destroy.
	static void Press(Component c, string handler)
	{
		// SendMessage reaches every component on the object that has a matching method. The frame
		// after it runs deferred Destroy calls, so a dialog the handler closed is no longer a
		// child of the camera when the test looks.
		c.gameObject.SendMessage(handler);
		Engine.Frame(0.02f);
	}

	// The dialog opened last.
	void Confirm()
	{
		// With no dialog open, GetChild(-1) is out of range and throws.
		Press(m.CameraObject.GetChild(m.CameraObject.childCount - 1), "OnConfirm");
	}

	Transform Cell(int i)
	{
		return m.table.transform.GetChild(i);
	}

	T Cell<T>(int i) where T : Component
	{
		return Cell(i).GetComponent<T>();
	}

	T Dialog<T>() where T : Component
	{
		// Walks the camera's children in order and keeps the last one carrying a T; it gives null
		// when none does, which is how the tests check that a dialog has closed.
		return m.CameraObject.Cast<Transform>().Select(t => t.GetComponent<T>()).LastOrDefault(c => c != null);
	}

	string Icons()
	{
		// Each cell's iconSprite child names its sprite, so the result lists the choices in table
		// order, for example rifle hunter electricSaw.
		return string.Join(" ", m.table.transform.Cast<Transform>().Select(t => t.Find("iconSprite").GetComponent<UISprite>().spriteName));
	}

	// 1 per cell marked as in the focused slot, else 0.
	string Marks()
	{
		// For example, 010 means the second of three cells is in the slot.
		return string.Concat(m.table.transform.Cast<Transform>().Select(t => t.Find("equippedObject").gameObject.activeSelf ? 1 : 0));
	}

	string Selected()
	{
		// Frames showing equip_frame_selected, in SlotNames order; a single name means exactly one
		// frame is selected.
		return string.Join(" ", SlotNames.Where(n => frame[n].spriteName == "equip_frame_selected"));
	}

	static string Texts(IEnumerable<UILabel> labels)
	{
		// An inactive label prints as -, so a hidden count reads differently from an empty text.
		return string.Join(" ", labels.Select(l => l.gameObject.activeSelf ? l.text : "-"));
	}

	// The labels of the dialog opened last, in their fields' order.
	string Shown<T>() where T : Component
	{
		// Only direct children with a UILabel count. A six-label array gives six entries, so six
		// empty texts join into six spaces, as in the second-weapon compare check.
		return Texts(Dialog<T>().transform.Cast<Transform>().Select(t => t.GetComponent<UILabel>()).Where(l => l != null));
	}

	[Fact]
	public void OpeningListsTheWeaponsFocusesTheDefaultSlotAndShowsIconsCountsAndMoney()
	{
		// Two health items, owned and equipped in the first item slot, and a grenade equipped with
		// none owned.
		gs.rewardItems(wc.healthRecover, 2);
		gs.equipItem(wc.healthRecover, 0);
		gs.equipGrenade(wc.normalGrenade);
		Open();
		// AK47_2, Shotgun_2 and zuolun_2 are hidden: not owned, and isChris is false.
		Assert.Equal("rifle hunter electricSaw", Icons());
		Assert.Equal("mainWeaponSlot", Selected());
		Assert.Equal("rifle lock item_health lock lock lock grenade_normal empty empty empty empty",
			string.Join(" ", SlotNames.Select(n => icon[n].spriteName)));
		// No count for no item; 0 for an equipped grenade none of which is owned.
		Assert.Equal("2 - - - 0", Texts(m.itemsNumController.Concat(new[] {m.greneradeNumController}).Select(c => c.numLabel)));
		Assert.Equal("5000 50", Texts(new[] {bar.cashLabel, bar.goldLabel}));
	}

	[Fact]
	public void FocusingASlotListsItsChoicesAndMovesTheSelectionFrame()
	{
		Open();
		string[][] cases = {
			new[] {"grenadeSlot", "grenade_normal grenade_high grenade_burn"},
			new[] {"item1Slot", "item_health item_freeze item_bighead item_decoy"},
			new[] {"bulletProofSlot", "bulletproof_1 bulletproof_2 bulletproof_3"},
			new[] {"gloveSlot", "glove_1 glove_2 glove_3"},
			new[] {"goldenClipSlot", "golden_clip"},
			new[] {"goldenBulletSlot", "golden_bullet"},
			new[] {"mainWeaponSlot", "rifle hunter electricSaw"}};
		// The last case returns to the weapon slot, so a focus change is shown to redraw a list
		// seen before.
		foreach (string[] c in cases) {
			Focus(c[0]);
			Assert.Equal(c[1], Icons());
			Assert.Equal(c[0], Selected());
		}
	}

	[Fact]
	public void EquippingPutsTheChoiceInTheFocusedSlotAndRefreshesIconsAndCounts()
	{
		gs.addPackItem(new UserPack.PackItem("20002", 1, 0));
		gs.rewardItems(wc.timeFreeze, 3);
		gs.rewardItems(wc.highGrenade, 2);
		gs.rewardItems(wc.gloves[1], 1);
		Open();
		Press(Cell(1), "OnEquip");
		// The saw is not owned: it cannot be put on.
		Press(Cell(2), "OnEquip");
		Assert.Equal("hunter", icon["mainWeaponSlot"].spriteName);
		// Of the three weapon cells, the middle one (the hunter) is now the one marked.
		Assert.Equal("010", Marks());
		Focus("item1Slot");
		Press(Cell(1), "OnEquip");
		// itemsNumController[0] belongs to item1Slot, so it shows the three freeze items rewarded
		// above.
		Assert.Equal("item_freeze 3", icon["item1Slot"].spriteName + " " + m.itemsNumController[0].numLabel.text);
		Assert.Equal("0100", Marks());
		Focus("grenadeSlot");
		Press(Cell(1), "OnEquip");
		Assert.Equal("grenade_high 2", icon["grenadeSlot"].spriteName + " " + m.greneradeNumController.numLabel.text);
		Focus("gloveSlot");
		// The glove cell answers OnClick; gloves[1] is owned, so the click puts it on.
		Press(Cell(1), "OnClick");
		Assert.Equal("glove_2 010", icon["gloveSlot"].spriteName + " " + Marks());
	}

	[Fact]
	public void BuyingThroughEachDialogPaysAndHandsOverTheGoods()
	{
		gs.isChris = true;
		gs.playerConfiguration.cash = 10000;
		gs.rewardItems(wc.healthRecover, 2);
		Open();
		// rifle hunter AK47_2 Shotgun_2 zuolun_2 electricSaw
		Assert.False(Cell<EquipTableWeaponCell>(1).ownedObject.activeSelf);
		// The hunter costs 4000 cash and 0 gold; confirming pays and turns on its owned marker.
		Press(Cell(1), "OnBuy");
		Assert.Equal("Hunter 4000 0", Shown<BuyConfirmLogic>());
		Confirm();
		Assert.True(Cell<EquipTableWeaponCell>(1).ownedObject.activeSelf);
		Press(Cell(0), "OnBuy");
		Assert.Equal("Rifle 50 0", Shown<BuyConfirmLogic>());
		Confirm();
		// The rifle, already owned, costs 50, and its pack entry 20001 then holds 110 ammo.
		Assert.Equal(110, gs.GetPackItem("20001").ammo);
		// With isChris set, AK47_2 opens no dialog: it loads ChrisWeapon and hands the weapon over
		// through LevelController.
		Press(Cell(2), "OnBuy");
		Assert.Null(Dialog<BuyConfirmLogic>());
		Assert.Equal("ChrisWeapon", Application.loadedLevelName);
		Assert.Same(gs.weapons[2], LevelController.GetInstance().transmitObject);
		Assert.True(bar.loadingObject.activeSelf);
		Focus("item1Slot");
		Press(Cell(0), "OnBuy");
		Confirm();
		// Two owned plus the one bought.
		Assert.Equal("3", Cell<EquipTableItemCell>(0).numLabel.text);
		Focus("bulletProofSlot");
		Press(Cell(0), "OnClick");
		Confirm();
		// The vest slot was empty, so the bought vest is put on.
		Assert.Equal("bulletproof_1", icon["bulletProofSlot"].spriteName);
		// item2Slot is locked, so focusing it opens the unlock dialog; confirming unlocks the slot
		// and moves the selection there.
		Focus("item2Slot");
		Confirm();
		Assert.Equal("item2Slot", Selected());
		// Five charges: hunter 4000 and rifle ammo 50 as shown above, the two later buys, and 2000
		// for unlocking item2Slot, leaving 2650.
		Assert.Equal(10000 - 4000 - 50 - 300 - 1000 - 2000, gs.playerConfiguration.cash);
	}

	[Fact]
	public void BeingShortOfMoneyOffersTheShopsBankPage()
	{
		gs.playerConfiguration.cash = 0;
		Open();
		Press(Cell(1), "OnBuy");
		// With no cash, the confirm buys nothing and opens a dialog showing the 4000 cash and 0
		// gold still needed.
		Confirm();
		Assert.False(gs.weapons[1].hasWeapon());
		Assert.Equal("4000 0", Shown<LuckOfMoneyController>());
		Press(Dialog<LuckOfMoneyController>(), "OnBank");
		// A cash shortfall leads to the bank_cash page; the gold shortfall in the last test leads
		// to bank.
		Assert.Equal("shop bank_cash", Application.loadedLevelName + " " + LevelController.GetInstance().transmitObject);
	}

	[Fact]
	public void ComparingDetailsAndBackLeadWhereTheyShould()
	{
		// Records equip as the current level before the screen opens; OnBack later lands on equip
		// again.
		Application.LoadLevel("equip");
		Open();
		Press(Cell(1), "OnCompare");
		// Two sides of six labels each: the focused main weapon's name and stats, then the
		// hunter's.
		Assert.Equal("Rifle 40 1 2.5 10 0.7 Hunter 80 0.8 3 8 0.8", Shown<EquipWeaponCompareManager>());
		m.OnShowDetialWeapon();
		Assert.Equal("WeaponDetial", Application.loadedLevelName);
		m.OnBack();
		Assert.Equal("equip", Application.loadedLevelName);
	}

	[Fact]
	public void ItemSlotsUnlockInOrderAndALockedSlotFurtherOnLeadsToTheNextOne()
	{
		// Makes the first item slot locked, at a price of 1000 cash.
		gs.playerConfiguration.itemSlots[0].unlockState = 0;
		gs.playerConfiguration.itemSlots[0].resource.cash = 1000;
		Open();
		// Slots 1 and 2 are locked: the third slot's press asks to unlock the first.
		Focus("item3Slot");
		Assert.Equal(0, Dialog<UnlockItemConfirm>().index);
		Assert.Equal("mainWeaponSlot", Selected());
		Confirm();
		Assert.Equal("item1Slot", Selected());
		// The starting 5000 cash less the 1000 unlock price leaves 4000, and the newly opened slot
		// shows empty.
		Assert.Equal("empty 4000 50", icon["item1Slot"].spriteName + " " + Texts(new[] {bar.cashLabel, bar.goldLabel}));
		Focus("item4Slot");
		Assert.Equal(1, Dialog<UnlockItemConfirm>().index);
		// The next slot costs 2000 cash; Cancel closes the dialog, leaves the slot locked and
		// keeps the selection.
		Assert.Equal("2000 0", Shown<UnlockItemConfirm>());
		Press(Dialog<UnlockItemConfirm>(), "OnCancel");
		Assert.Null(Dialog<UnlockItemConfirm>());
		Assert.Equal("item1Slot", Selected());
		Assert.Equal(0, gs.playerConfiguration.itemSlots[1].unlockState);
	}

	[Fact]
	public void TheLockedSecondWeaponSlotIsUnlockedBeforeItTakesFocus()
	{
		gs.addPackItem(new UserPack.PackItem("20002", 1, 1));
		Open();
		Focus("secondWeaponSlot");
		// Index -1 marks the weapon slot, against 0 and 1 for the item slots, and its unlock costs
		// 20 gold.
		Assert.Equal("-1 0 20", Dialog<UnlockItemConfirm>().index + " " + Shown<UnlockItemConfirm>());
		Assert.Equal("mainWeaponSlot", Selected());
		Confirm();
		Assert.Equal("secondWeaponSlot", Selected());
		Assert.Equal("empty", icon["secondWeaponSlot"].spriteName);
		// The empty second hand compares as blanks; the hunter shows its level 1 stats.
		Press(Cell(1), "OnCompare");
		Assert.Equal("      Hunter 95 0.9 2.8 10 0.85", Shown<EquipWeaponCompareManager>());
		Press(Cell(1), "OnEquip");
		Assert.Equal("hunter", icon["secondWeaponSlot"].spriteName);
	}

	[Fact]
	public void GoldenAccessoriesAreBoughtIntoAnEmptySlotOrPutOnWhenOwned()
	{
		gs.playerConfiguration.gold = 100;
		gs.rewardItems(wc.goldenBullet, 1);
		Open();
		Focus("goldenClipSlot");
		Press(Cell(0), "OnClick");
		// The golden clip is priced in gold: 0 cash and 50 of the 100 gold.
		Assert.Equal("Golden Clip 0 50", Shown<ShopCharacterBuyConfirm>());
		Confirm();
		Assert.Equal("golden_clip", icon["goldenClipSlot"].spriteName);
		Assert.Equal("1", Marks());
		Focus("goldenBulletSlot");
		Assert.Equal("0", Marks());
		// The bullet is already owned, so its click puts it on without a dialog.
		Press(Cell(0), "OnClick");
		Assert.Equal("golden_bullet", icon["goldenBulletSlot"].spriteName);
		Assert.Equal("1", Marks());
	}

	[Fact]
	public void TheOtherDialogsShortOfMoneyBuyNothingAndOfferTheBankPageOfWhatTheyNeeded()
	{
		gs.playerConfiguration.cash = 0;
		gs.playerConfiguration.gold = 0;
		Open();
		// Three actions that each need money: the item2Slot unlock, a grenade buy and a glove buy.
		Action[] opens = {
			() => Focus("item2Slot"),
			() => { Focus("grenadeSlot"); Press(Cell(1), "OnBuy"); },
			() => { Focus("gloveSlot"); Press(Cell(2), "OnClick"); }};
		string needs = "";
		foreach (Action open in opens) {
			open();
			Confirm();
			needs += Shown<LuckOfMoneyController>() + ", ";
			// Delegates are compared by reference, so only the glove's shortfall presses the bank
			// button; the other two cancel.
			Press(Dialog<LuckOfMoneyController>(), open == opens[2] ? "OnBank" : "OnCancel");
		}
		// Each shortfall reads cash then gold: 2000 cash for the unlock, 2 gold for the grenade
		// and 25 gold for the glove.
		Assert.Equal("2000 0, 0 2, 0 25, ", needs);
		// The pack holds a single entry, so neither buy added one, and every dialog has been
		// destroyed.
		Assert.Single(gs.userPack.pack);
		Assert.Equal(0, gs.playerConfiguration.itemSlots[1].unlockState);
		Assert.Equal(0, m.CameraObject.childCount);
		// The glove needed gold.
		Assert.Equal("shop bank", Application.loadedLevelName + " " + LevelController.GetInstance().transmitObject);
		Assert.True(bar.loadingObject.activeSelf);
	}
}
