/*
 * Runs the equipment screen, where the player picks a slot and chooses what fills it from a
 * scrolling table of cells. Start copies the weapons and shop items out of the GameSetting
 * singleton into local arrays, then focuses the default slot. SetForceSlot is the hub: it records
 * the focused slot in lastForceSlotName, rebuilds the table with the cell type for that slot, or
 * opens an unlock prompt for a locked slot. The cells and prompts call back into the public On*
 * methods, which write the choice to GameSetting and then redraw the slot icons, table cells and
 * top bar.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class EquipManagerLogic : MonoBehaviour {

	public Transform CameraObject;

	public Transform buyConfirmObject;
	public Transform itemBuyConfirm;
	public Transform unlockItemSlotConfirm;
	public Transform characterBuyConfirm;

	public GameObject defaultForceGameObject;
	public GameObject weaponCell;
	public GameObject itemCell;
	public GameObject characterCell;
	public UIGrid table;
	public UIScrollBar scrollBar;
	// EquipSlot
	public UISprite mainWeaponSprite;
	public UISprite secondWeaponSprite;
	/// <summary>
	/// Icon per item slot, indexed like playerConfiguration.itemSlots; updateItemSprites reads
	/// items[i] for every slot, so this array must be at least as long.
	/// </summary>
	public UISprite[] items;
	public UISprite grenadeSprite;
	/// <summary>
	/// Slot objects handed to SetForceSlot when focus moves to an item slot without a tap; their
	/// names must follow the "itemNSlot" pattern.
	/// </summary>
	public GameObject[] itemSlots;
	public UISprite bulletProofSprite;
	public UISprite gloveSprite;
	public UISprite goldenBulletSprite;
	public UISprite goldenClipSprite;

	public UIPanel panel;
	/// <summary>
	/// Slot currently drawn with the selected frame; it goes back to the plain frame when another
	/// slot takes focus.
	/// </summary>
	private GameObject forceGameObject;
	/// <summary>
	/// Name of the focused slot. OnEquipWeapon, OnEquipItem and the other equip callbacks read it
	/// to decide which slot a choice goes to.
	/// </summary>
	public string lastForceSlotName;

	public GameObject topBar;
	public GameObject compareGameObject;
	public GameObject luckOfMoneyGameObject;

	private WeaponConfiguration.ShopItem[] bulletProofList;
	private WeaponConfiguration.ShopItem[] gloveList;
	private WeaponConfiguration.ShopItem[] itemList;
	private WeaponConfiguration.ShopItem[] grenadeList;

	public EuiqpItemNumController greneradeNumController;
	/// <summary>
	/// Count displays, indexed the same way as items and itemSlots.
	/// </summary>
	public EuiqpItemNumController[] itemsNumController;

	public GameObject secondWeaponSlot;

	/// <summary>
	/// Weapons shown in the weapon table, filtered in Start; the table is built from this array,
	/// not from GameSetting directly.
	/// </summary>
	private UserWeapon[] weapons;

	// Use this for initialization
	void Start () {
		{
			// Copies the list so entries can be removed while the loop walks the original
			// collection.
			List<UserWeapon> l = new List<UserWeapon>(GameSetting.GetInstance().weapons);
			foreach (UserWeapon w in GameSetting.GetInstance().weapons) {
				// Outside the isChris mode, these three weapons are left out of the table unless
				// they are already owned.
				if (GameSetting.GetInstance().isChris == false && !w.hasWeapon()) {
					if (w.name == "AK47_2"
					    || w.name == "Shotgun_2"
					    || w.name == "zuolun_2") {
						l.Remove (w);
					}
				}
			}
			weapons = l.ToArray();
		}

		{
			// Each block copies a configuration collection into a typed array, so later edits to
			// these arrays don't touch the configuration.
			ArrayList l = new ArrayList ();
			l.AddRange (GameSetting.GetInstance ().weaponConfiguration.bulletProofs);
			bulletProofList = (WeaponConfiguration.ShopItem[])l.ToArray (typeof(WeaponConfiguration.ShopItem));
		}
		{
			ArrayList l = new ArrayList ();
			l.AddRange (GameSetting.GetInstance ().weaponConfiguration.gloves);
			gloveList = (WeaponConfiguration.ShopItem[])l.ToArray (typeof(WeaponConfiguration.ShopItem));
		}
		{
			ArrayList l = new ArrayList ();
			l.Add (GameSetting.GetInstance ().weaponConfiguration.normalGrenade);
			l.Add (GameSetting.GetInstance ().weaponConfiguration.highGrenade);
			l.Add (GameSetting.GetInstance ().weaponConfiguration.burnGrenade);
			grenadeList = (WeaponConfiguration.ShopItem[])l.ToArray (typeof(WeaponConfiguration.ShopItem));
		}
		{
			ArrayList l = new ArrayList ();
			l.Add (GameSetting.GetInstance ().weaponConfiguration.healthRecover);
			l.Add (GameSetting.GetInstance ().weaponConfiguration.timeFreeze);
			l.Add (GameSetting.GetInstance ().weaponConfiguration.headLargen);
			l.Add (GameSetting.GetInstance ().weaponConfiguration.zombieAttractTarget);
			itemList = (WeaponConfiguration.ShopItem[])l.ToArray (typeof(WeaponConfiguration.ShopItem));
		}
		{
			// Called after the lists above are filled, because SetForceSlot builds the table from
			// them. The default object's name must be one of the slot names SetForceSlot
			// recognises, or no table is built.
			SetForceSlot(defaultForceGameObject, defaultForceGameObject.name);
			resetWeaponSlotSprite();
			updateItemSprites ();
			updateCharacterSprites ();
			updateGrenadeSprites ();
			Screen.showCursor = true;
		}
	}

	// Update is called once per frame
	void Update () {}

	public void OnShowDetialWeapon() {
		LevelController.GetInstance ().loadLevel ("WeaponDetial");
	}

	public void OnBack() {
		LevelController.GetInstance ().backLastLevel ();
	}

	/// <summary>
	/// Opens the buy prompt for a weapon cell, except that the three special weapons, when not
	/// owned, load the ChrisWeapon scene instead and pass the weapon along through transmitObject.
	/// </summary>
	public void showBuyConfirm(UserWeapon w) {
		if (w.hasWeapon () == false) {
			if (w.name == "AK47_2") {
				LevelController.GetInstance ().transmitObject = w;
				LevelController.GetInstance ().loadLevelAsync ("ChrisWeapon");
				topBar.GetComponent<TopBarLogic> ().showLoading ();
				return;
			}

			if (w.name == "Shotgun_2") {
				LevelController.GetInstance ().transmitObject = w;
				LevelController.GetInstance ().loadLevelAsync ("ChrisWeapon");
				topBar.GetComponent<TopBarLogic> ().showLoading ();
				return;
			}

			if (w.name == "zuolun_2") {
				LevelController.GetInstance ().transmitObject = w;
				LevelController.GetInstance ().loadLevelAsync ("ChrisWeapon");
				topBar.GetComponent<TopBarLogic> ().showLoading ();
				return;
			}
		}

		// The prompt is parented to the camera at z -3 so it draws over the table; it gets this
		// object so it can call back after a purchase.
		Transform go = Instantiate(buyConfirmObject) as Transform;
		go.gameObject.name = buyConfirmObject.gameObject.name + "_C";
		go.parent = CameraObject;
		go.localPosition = new Vector3 (0f, 0f, -3f);
		go.localScale = new Vector3 (1f, 1f, 1f);
		go.gameObject.GetComponent<BuyConfirmLogic>().setWeaponInfo(w);
		go.gameObject.GetComponent<BuyConfirmLogic>().equipManagerLogic = this;
	}

	/// <summary>
	/// Walks children in reverse so indexes stay valid while removing. DestroyImmediate removes
	/// them at once, so the rebuilt cells are not counted with the old ones during Reposition.
	/// </summary>
	private void clearTable() {
		for (int i = table.transform.GetChildCount() - 1; i >= 0; --i) {
			DestroyImmediate (table.transform.GetChild (i).gameObject);
		}
	}

	/// <summary>
	/// Moves focus to a slot and fills the table for it. Re-selecting the focused slot returns at
	/// once. Focus moves only when the slot is usable: a locked slot opens an unlock prompt and
	/// leaves lastForceSlotName unchanged. The frame highlight moves only when lastForceSlotName
	/// ends up equal to slotName.
	/// </summary>
	public void SetForceSlot(GameObject gameObject, string slotName) {
		if (lastForceSlotName == slotName) {
			return;
		}

		// Moving between the main and second weapon slots keeps the same weapon table, so it is
		// not rebuilt. UpdateDataInTable below still refreshes its cells for the new slot.
		bool shouldUpdateForceObject = true;
		if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot") {
			if (lastForceSlotName == "mainWeaponSlot" || lastForceSlotName == "secondWeaponSlot") {
				shouldUpdateForceObject = false;
			}
		}

		if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot") {
			// The second weapon slot is usable only when rightWeapon is unlocked. Otherwise an
			// unlock prompt opens with index -1, which updateUnlockItemSlotForce reads back as the
			// second weapon slot.
			if (GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState <= 0 && slotName == "secondWeaponSlot") {
				Transform go = Instantiate(unlockItemSlotConfirm, new Vector3(0f, 0f, 0f), Quaternion.identity) as Transform;
				go.parent = CameraObject;
				go.localScale = new Vector3 (1f, 1f, 1f);
				go.localPosition = new Vector3 (0f, 0f, -5f);
				go.gameObject.GetComponent<UnlockItemConfirm>().slot = GameSetting.GetInstance().playerConfiguration.rightWeapon;
				go.gameObject.GetComponent<UnlockItemConfirm>().index = -1;
				go.gameObject.GetComponent<UnlockItemConfirm>().updateObject = this.gameObject;
				go.gameObject.GetComponent<UnlockItemConfirm>().updateData();
				shouldUpdateForceObject = false;
			} else {
				lastForceSlotName = slotName;
				UpdateDataInTable ();
			}
		}

		Debug.Log ("SetForceSlotName:" + slotName + " " + lastForceSlotName);

		if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot") {
			if (shouldUpdateForceObject) {
				clearTable();
				foreach (UserWeapon w in weapons) {
					GameObject cell = Instantiate(weaponCell) as GameObject;
					cell.transform.parent = table.transform;
					cell.transform.localScale = new Vector3(1f, 1f, 1f);
					cell.transform.position = new Vector3(cell.transform.position.x, cell.transform.position.y, 0);
					EquipTableWeaponCell c = cell.GetComponent<EquipTableWeaponCell>();
					c.manager = this;
					c.weapon = w;
					c.updateData();
				}
			}
		}
		if (slotName.StartsWith("item")) {
			// Item
			int itemIndex = int.Parse(slotName.Substring(4, 1)) - 1;
			Debug.Log ("OnForce:" + itemIndex);
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance ().playerConfiguration.itemSlots [itemIndex];
			if (slot.unlockState <= 0) {
				// Only the first locked slot after an unlocked one, or slot 0, may be unlocked, so
				// slots unlock in order.
				if (itemIndex == 0 || GameSetting.GetInstance ().playerConfiguration.itemSlots [itemIndex - 1].unlockState > 0) {
					Debug.Log ("Push confirm");
					Transform go = Instantiate(unlockItemSlotConfirm, new Vector3(0f, 0f, 0f), Quaternion.identity) as Transform;
					go.parent = CameraObject;
					go.localScale = new Vector3 (1f, 1f, 1f);
					go.localPosition = new Vector3 (0f, 0f, -5f);
					go.gameObject.GetComponent<UnlockItemConfirm>().slot = slot;
					go.gameObject.GetComponent<UnlockItemConfirm>().index = itemIndex;
					go.gameObject.GetComponent<UnlockItemConfirm>().updateObject = this.gameObject;
					go.gameObject.GetComponent<UnlockItemConfirm>().updateData();
					shouldUpdateForceObject = false;
				} else {
					// Otherwise walks back to the last unlocked slot and focuses the slot just
					// after it. Example: slot 0 unlocked, slots 1 and 2 locked, tapping slot 2
					// moves the index to 1, then to 0, stops, and refocuses slot 1, which opens
					// its prompt. If every slot is locked, the index reaches -1 and slot 0 is
					// used.
					itemIndex--;
					while (itemIndex >= 0 && GameSetting.GetInstance ().playerConfiguration.itemSlots [itemIndex].unlockState <= 0) {
						itemIndex--;
					}
					SetForceSlot (itemSlots [itemIndex + 1], itemSlots [itemIndex + 1].name);
					return;
				}
			} else {
				shouldUpdateForceObject = true;
				lastForceSlotName = slotName;
			}
			if (shouldUpdateForceObject) {
				clearTable();
				for (int i = 0; i < itemList.Length; ++i) {
					WeaponConfiguration.ShopItem w = itemList [i];
					GameObject cell = Instantiate (itemCell) as GameObject;
					cell.name = itemCell.name+"_"+i+"_"+w.name;
					cell.transform.parent = table.transform;
					cell.transform.localScale = new Vector3 (1f, 1f, 1f);
					cell.transform.position = new Vector3 (cell.transform.position.x, cell.transform.position.y, 0);
					EquipTableItemCell c = cell.GetComponent<EquipTableItemCell> ();
					c.manager = this;
					c.item = w;
					c.updateData ();
					// Item cells equip through OnEquipItem, which reads the slot index from
					// lastForceSlotName set above.
					c.equipAction = OnEquipItem;
				}
			}
		}
		// The grenade, armour, glove and golden slots have no lock, so they always rebuild the
		// table and take focus; shouldUpdateForceObject is still true for them.
		if (slotName == "grenadeSlot") {
			clearTable();
			lastForceSlotName = slotName;
			for (int i = 0; i < grenadeList.Length; ++i) {
				WeaponConfiguration.ShopItem w = grenadeList [i];
				GameObject cell = Instantiate (itemCell) as GameObject;
				cell.name = itemCell.name+"_"+i+"_"+w.name;
				cell.transform.parent = table.transform;
				cell.transform.localScale = new Vector3 (1f, 1f, 1f);
				cell.transform.position = new Vector3 (cell.transform.position.x, cell.transform.position.y, 0);
				EquipTableItemCell c = cell.GetComponent<EquipTableItemCell> ();
				c.item = w;
				// Grenade cells share the item cell prefab but equip through OnEquipGrenade.
				c.equipAction = OnEquipGrenade;
				c.manager = this;
				c.updateData ();
			}
		}

		if (slotName == "bulletProofSlot") {
			clearTable();
			for (int i = 0; i < bulletProofList.Length; ++i) {
				WeaponConfiguration.ShopItem w = bulletProofList [i];
				GameObject cell = Instantiate (characterCell) as GameObject;
				cell.transform.parent = table.transform;
				cell.transform.localScale = new Vector3 (1f, 1f, 1f);
				cell.transform.position = new Vector3 (cell.transform.position.x, cell.transform.position.y, 0);
				EquipCharacterCell c = cell.GetComponent<EquipCharacterCell> ();
				c.characterItem = w;
				c.manager = this;
				c.updateData ();
			}
			lastForceSlotName = slotName;
		}
		if (slotName == "gloveSlot") {
			clearTable();
			for (int i = 0; i < gloveList.Length; ++i) {
				WeaponConfiguration.ShopItem w = gloveList [i];
				GameObject cell = Instantiate (characterCell) as GameObject;
				cell.transform.parent = table.transform;
				cell.transform.localScale = new Vector3 (1f, 1f, 1f);
				cell.transform.position = new Vector3 (cell.transform.position.x, cell.transform.position.y, 0);
				EquipCharacterCell c = cell.GetComponent<EquipCharacterCell> ();
				c.characterItem = w;
				c.manager = this;
				c.updateData ();
			}
			lastForceSlotName = slotName;
		}

		// gold accessories
		if (slotName == "goldenClipSlot") {
			clearTable();
			WeaponConfiguration.ShopItem w = GameSetting.GetInstance ().weaponConfiguration.goldenClip;
			GameObject cell = Instantiate (characterCell) as GameObject;
			cell.transform.parent = table.transform;
			cell.transform.localScale = new Vector3 (1f, 1f, 1f);
			cell.transform.position = new Vector3 (cell.transform.position.x, cell.transform.position.y, 0);
			EquipCharacterCell c = cell.GetComponent<EquipCharacterCell> ();
			c.characterItem = w;
			c.manager = this;
			c.updateData ();
			lastForceSlotName = slotName;
		}
		if (slotName == "goldenBulletSlot") {
			clearTable();
			WeaponConfiguration.ShopItem w = GameSetting.GetInstance ().weaponConfiguration.goldenBullet;
			GameObject cell = Instantiate (characterCell) as GameObject;
			cell.transform.parent = table.transform;
			cell.transform.localScale = new Vector3 (1f, 1f, 1f);
			cell.transform.position = new Vector3 (cell.transform.position.x, cell.transform.position.y, 0);
			EquipCharacterCell c = cell.GetComponent<EquipCharacterCell> ();
			c.characterItem = w;
			c.manager = this;
			c.updateData ();
			lastForceSlotName = slotName;
		}
		// Runs only when the table was rebuilt. It refreshes the panel, stops any spring motion
		// and sets the clip range and panel position to fixed values, so each new list starts from
		// the same scroll position, then lays out the cells and scroll bar again.
		if (shouldUpdateForceObject) {
			table.transform.parent.gameObject.GetComponent<UIPanel>().Refresh();
			if (panel.gameObject.GetComponent<SpringPanel> () != null) {
				panel.gameObject.GetComponent<SpringPanel> ().enabled = false;
			}
			Vector4 clip = panel.clipRange;
			clip.y = -165.6237f;
			panel.clipRange = clip;
			Vector3 pos = panel.transform.localPosition;
			pos.y = 135.377f;
			panel.transform.localPosition = pos;
			table.repositionNow = true;
			table.Reposition ();
			scrollBar.ForceUpdate ();
		}
		Debug.Log ("update force:" + lastForceSlotName + " " + slotName + " " + shouldUpdateForceObject);
		// Equal only when focus actually moved to this slot; after an unlock prompt or an early
		// return, the old highlight stays.
		if (lastForceSlotName == slotName) {
			if (forceGameObject != null) {
				UISprite sprite = forceGameObject.GetComponent<UISprite>();
				sprite.spriteName = "equip_frame";
			}
			if (gameObject != null) {
				forceGameObject = gameObject;
				UISprite sprite = forceGameObject.GetComponent<UISprite>();
				sprite.spriteName = "equip_frame_selected";
			}
		}
	}

	/// <summary>
	/// Sends updateData to every cell in the table, then redraws the top bar and the item and
	/// grenade icons. Any change to money, ownership or equipment calls this so the whole screen
	/// agrees.
	/// </summary>
	public void UpdateDataInTable () {
		foreach (Transform t in table.transform) {
			t.gameObject.SendMessage ("updateData");
		}
		topBar.SendMessage ("updateUserInfo");
		updateItemSprites ();
		updateGrenadeSprites ();
	}

	/// <summary>
	/// Writes the weapon to the focused weapon slot. When focus is on any other slot, nothing is
	/// assigned, but the screen still refreshes.
	/// </summary>
	public void OnEquipWeapon(UserWeapon weapon) {
		if (lastForceSlotName == "mainWeaponSlot") {
			GameSetting.GetInstance().mainWeapon = weapon;
		} else if (lastForceSlotName == "secondWeaponSlot") {
			GameSetting.GetInstance().secondWeapon = weapon;
		}

		resetWeaponSlotSprite ();
		UpdateDataInTable ();
	}

	/// <summary>
	/// Redraws both weapon icons from GameSetting; an empty slot shows "empty". The second slot
	/// shows "lock" instead while rightWeapon is locked.
	/// </summary>
	private void resetWeaponSlotSprite() {
		UserWeapon mainWeapon = GameSetting.GetInstance().mainWeapon;
		UserWeapon secondWeapon = GameSetting.GetInstance().secondWeapon;

		if (mainWeapon != null) {
			mainWeaponSprite.spriteName = mainWeapon.name;
			mainWeaponSprite.gameObject.SetActive (true);
		} else {
			mainWeaponSprite.gameObject.SetActive (true);
			mainWeaponSprite.spriteName = "empty";
		}
		if (secondWeapon != null) {
			secondWeaponSprite.spriteName = secondWeapon.name;
			secondWeaponSprite.gameObject.SetActive (true);
		} else {
			secondWeaponSprite.gameObject.SetActive (true);
			secondWeaponSprite.spriteName = "empty";

			if (GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState <= 0) {
				if (secondWeaponSprite.spriteName != "lock") {
					secondWeaponSprite.spriteName = "lock";
				}
			}
		}
	}

	/// <summary>
	/// Opens the item buy prompt at z -5, above the weapon prompt depth, and passes this object so
	/// the prompt can refresh the screen after a purchase.
	/// </summary>
	public void OnBuyItems(WeaponConfiguration.ShopItem item) {
		Debug.Log ("OnBuyItems");
		Transform go = Instantiate(itemBuyConfirm, new Vector3(0f, 0f, 0f), Quaternion.identity) as Transform;
		go.gameObject.name = itemBuyConfirm.gameObject.name + "_C";
		go.parent = CameraObject;
		go.localScale = new Vector3 (1f, 1f, 1f);
		go.localPosition = new Vector3 (0f, 0f, -5f);
		go.gameObject.GetComponent<ShopItemBuyConfirm>().item = item;
		go.gameObject.GetComponent<ShopItemBuyConfirm>().updateGameObject = gameObject;
		go.gameObject.GetComponent<ShopItemBuyConfirm>().updateData();
		UpdateDataInTable ();
	}

	/// <summary>
	/// Equips the item into the focused item slot. The guard keeps a grenade or weapon focus from
	/// reaching the name parse below.
	/// </summary>
	public void OnEquipItem(WeaponConfiguration.ShopItem item) {
		if (lastForceSlotName.StartsWith ("item") == false) {
			Debug.LogError("force slot check eror");
			return;
		}
		Debug.Log ("lastForceSlotName:" + lastForceSlotName);

		int index = int.Parse (lastForceSlotName.Substring (4, 1)) - 1;
		Debug.Log ("OnEquipItem:" + index);

		GameSetting.GetInstance().equipItem (item, index);
		UpdateDataInTable ();
	}

	/// <summary>
	/// Returns the shop item equipped in the focused item or grenade slot, matched by itemId, or
	/// null when the slot is empty, its id matches no known item, or another kind of slot has
	/// focus. For item slots each test is separate, so if two items shared an id the last one would
	/// win; the grenade tests stop at the first match.
	/// </summary>
	public WeaponConfiguration.ShopItem currentForceItemSlotShopItem() {
		WeaponConfiguration.ShopItem forceItem = null;
		if (lastForceSlotName.StartsWith ("item")) {
			int index = int.Parse (lastForceSlotName.Substring (4, 1)) - 1;
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.itemSlots[index];
						
			if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id) {
				forceItem = GameSetting.GetInstance().weaponConfiguration.headLargen;
			}
			
			if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id) {
				forceItem = GameSetting.GetInstance().weaponConfiguration.healthRecover;
			}
			
			if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id) {
				forceItem = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
			}
			
			if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id) {
				forceItem = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
			}
		}


		if (lastForceSlotName == "grenadeSlot") {
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.grenade;

			if (slot.itemId == GameSetting.GetInstance ().weaponConfiguration.normalGrenade.id) {
				forceItem = GameSetting.GetInstance ().weaponConfiguration.normalGrenade;
			}
			else if (slot.itemId == GameSetting.GetInstance ().weaponConfiguration.highGrenade.id) {
				forceItem = GameSetting.GetInstance ().weaponConfiguration.highGrenade;
			}
			else if (slot.itemId == GameSetting.GetInstance ().weaponConfiguration.burnGrenade.id) {
				forceItem = GameSetting.GetInstance ().weaponConfiguration.burnGrenade;
			}

		}

		Debug.Log ("lastForceSlotName:" + lastForceSlotName);
		return forceItem;
	}

	/// <summary>
	/// Redraws every item slot icon and count. An item's atlas sprite is set first; a locked slot
	/// then overwrites it with "lock", and an unlocked slot without an item shows "empty". The
	/// count is -1 when there is no item, otherwise the stock of that item id.
	/// </summary>
	public void updateItemSprites () {
		for (int i = 0; i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length; ++i) {
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.itemSlots [i];
			// Null entries in itemSlots are skipped and their icons are left as they are.
			if (slot != null) {
				WeaponConfiguration.ShopItem item = null;
				if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id) {
					item = GameSetting.GetInstance().weaponConfiguration.headLargen;
				}

				if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id) {
					item = GameSetting.GetInstance().weaponConfiguration.healthRecover;
				}

				if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id) {
					item = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
				}

				if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id) {
					item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
				}
				
				if (item != null) {
					items[i].gameObject.SetActive(true);
					if (items[i].spriteName != item.altasName) {
						items[i].spriteName = item.altasName;
					}
				}

				if (slot.unlockState <= 0) {
					items[i].gameObject.SetActive(true);
					if (items[i].spriteName != "lock") {
						items[i].spriteName = "lock";
					}
				} else {
					if (item == null) {
						items[i].gameObject.SetActive(true);
						items[i].spriteName = "empty";
					}
				}

				Debug.Log ("slot.unlockState:" + slot.unlockState);
				if (item == null) {
					itemsNumController[i].setNum(-1);
				}
				else {
					itemsNumController[i].setNum(GameSetting.GetInstance().getPackItemNum(item.id));
				}
			}
		}

		this.topBar.SendMessage ("updateUserInfo");
	}

	/// <summary>
	/// Redraws the grenade icon and count from the equipped grenade id; any id that is not one of
	/// the three grenades shows "empty" with count -1.
	/// </summary>
	public void updateGrenadeSprites () {
		PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.grenade;
		if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id) {
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.normalGrenade.altasName;
		} else if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id) {
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.highGrenade.altasName;
		} else if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id) {
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.burnGrenade.altasName;
		} else {
			greneradeNumController.setNum(-1);
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName = "empty";
		}
		this.topBar.SendMessage ("updateUserInfo");
	}

	/// <summary>
	/// Equips the grenade and redraws its icon before the cells refresh, so they see the new
	/// choice.
	/// </summary>
	public void OnEquipGrenade(WeaponConfiguration.ShopItem item) {
		GameSetting.GetInstance().equipGrenade (item);
		updateGrenadeSprites ();
		UpdateDataInTable ();
	}

	/// <summary>
	/// Redraws the armour, glove and golden slot icons. Armour and gloves are looked up by id, and
	/// a null result shows "empty". A golden item counts as equipped when its itemId is non-empty.
	/// </summary>
	public void updateCharacterSprites() {
		WeaponConfiguration.BulletProof bulletProof = GameSetting.GetInstance ().bulletProofWithId (GameSetting.GetInstance().playerConfiguration.bulletProof.itemId);
		if (bulletProof != null) {
			bulletProofSprite.gameObject.SetActive(true);
			bulletProofSprite.spriteName = bulletProof.altasName;
		} else {
			bulletProofSprite.gameObject.SetActive(true);
			bulletProofSprite.spriteName = "empty";
		}
		WeaponConfiguration.Glove glove = GameSetting.GetInstance ().gloveWithId (GameSetting.GetInstance().playerConfiguration.glove.itemId);
		if (glove != null) {
			gloveSprite.gameObject.SetActive(true);
			gloveSprite.spriteName = glove.altasName;
		} else {
			gloveSprite.gameObject.SetActive(true);
			gloveSprite.spriteName = "empty";
		}

		if (GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0) {
			goldenClipSprite.gameObject.SetActive(true);
			goldenClipSprite.spriteName = GameSetting.GetInstance ().weaponConfiguration.goldenClip.altasName;
		} else {
			goldenClipSprite.gameObject.SetActive(true);
			goldenClipSprite.spriteName = "empty";
		}

		if (GameSetting.GetInstance().playerConfiguration.goldenBullet.itemId.Length > 0) {
			goldenBulletSprite.gameObject.SetActive(true);
			goldenBulletSprite.spriteName = GameSetting.GetInstance ().weaponConfiguration.goldenBullet.altasName;
		} else {
			goldenBulletSprite.gameObject.SetActive(true);
			goldenBulletSprite.spriteName = "empty";
		}
		this.topBar.SendMessage ("updateUserInfo");
	}

	/// <summary>
	/// Opens the buy prompt for armour, gloves and golden items at z -5, passing this object for
	/// the refresh after purchase.
	/// </summary>
	public void OnBuyCharacter(WeaponConfiguration.ShopItem item) {
		Debug.Log ("OnBuyCharacter");
		Transform go = Instantiate(characterBuyConfirm, new Vector3(0f, 0f, 0f), Quaternion.identity) as Transform;
		go.parent = CameraObject;
		go.localScale = new Vector3 (1f, 1f, 1f);
		go.localPosition = new Vector3 (0f, 0f, -5f);
		go.gameObject.GetComponent<ShopCharacterBuyConfirm>().item = item;
		go.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateGameObject = gameObject;
		go.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateData();
		this.topBar.SendMessage ("updateUserInfo");
		UpdateDataInTable ();
	}

	/// <summary>
	/// Equips the item through GameSetting, then redraws the character icons, the top bar and the
	/// table.
	/// </summary>
	public void OnEquipCharacter(WeaponConfiguration.ShopItem item) {
		GameSetting.GetInstance().equipCharacter (item);
		updateCharacterSprites ();
		this.topBar.SendMessage ("updateUserInfo");
		UpdateDataInTable ();
	}

	/// <summary>
	/// Opens the comparison view: left is the weapon in the focused slot, right is the candidate.
	/// Any focus other than the main weapon slot compares against the second weapon.
	/// </summary>
	public void ShowCompare(UserWeapon weapon) {
		UserWeapon w = null;
		if (lastForceSlotName == "mainWeaponSlot") {
			w = GameSetting.GetInstance().mainWeapon;
		} else {
			w = GameSetting.GetInstance().secondWeapon;
		}
		GameObject go = Instantiate (compareGameObject) as GameObject;

		go.transform.parent = this.CameraObject;
		go.transform.localScale = new Vector3 (1f, 1f, 1f);
		go.transform.localPosition = new Vector3 (0f, 0f, -3f);

		go.GetComponent<EquipWeaponCompareManager> ().leftWeapon = w;
		go.GetComponent<EquipWeaponCompareManager> ().rightWeapon = weapon;
		go.GetComponent<EquipWeaponCompareManager> ().UpdateData ();
	}

	/// <summary>
	/// Opens the money popup at z -10, in front of the other prompts, and passes this object so the
	/// popup can call OnPushToBankLuckOfMoney or OnPushToBankLuckOfMoneyCash.
	/// </summary>
	public void ShowLuckOfMoney(Resource r) {
		GameObject go = Instantiate (luckOfMoneyGameObject) as GameObject;
		
		go.transform.parent = this.CameraObject;
		go.transform.localPosition = new Vector3 (0f, 0f, -10f);
		go.transform.localScale = new Vector3 (1f, 1f, 1f);
		go.GetComponent<LuckOfMoneyController> ().pushNotificationObject = this.gameObject;
		go.GetComponent<LuckOfMoneyController> ().resource = r;
		go.GetComponent<LuckOfMoneyController> ().updateData ();
	}

	public void OnPushToBankLuckOfMoney() {
		{
			// Passes the string to the shop scene through transmitObject before loading it
			// asynchronously, with the top bar's loading display shown meanwhile.
			LevelController.GetInstance ().transmitObject = "bank";
			LevelController.GetInstance ().loadLevelAsync ("shop");
			topBar.GetComponent<TopBarLogic> ().showLoading ();
			return;
		}
	}
	public void OnPushToBankLuckOfMoneyCash() {
		// Same as above with a different string, but loads the shop scene synchronously.
		LevelController.GetInstance ().transmitObject = "bank_cash";
		LevelController.GetInstance ().loadLevel ("shop");
		topBar.GetComponent<TopBarLogic> ().showLoading ();
	}

	/// <summary>
	/// Called back by the unlock prompt with the index it was given. Item indexes (0 and up) refocus
	/// that item slot. -1 is the second weapon slot, refocused after its icon is reset from "lock".
	/// </summary>
	public void updateUnlockItemSlotForce(int index) {
		if (index >= 0) {
			// Builds the name SetForceSlot parses, e.g. index 1 gives "item2Slot". The unlock
			// prompt never set lastForceSlotName to this slot, so the call is not dropped by the
			// early return.
			SetForceSlot(itemSlots[index], "item" + (index + 1) + "Slot");
		} else {
			resetWeaponSlotSprite();
			SetForceSlot(secondWeaponSlot, "secondWeaponSlot");
		}
	}


	/// <summary>
	/// Lets GameSetting decide whether to equip the item, e.g. after a purchase, then redraws the
	/// character icons and top bar. The table cells are not refreshed here.
	/// </summary>
	public void tryEquipAutomatic(WeaponConfiguration.ShopItem item) {
		GameSetting.GetInstance().tryEquipCharacter(item);
		updateCharacterSprites ();
		this.topBar.SendMessage ("updateUserInfo");
	}
}
