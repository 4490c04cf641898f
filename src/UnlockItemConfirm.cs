using UnityEngine;

/// <summary>
/// The unlock prompt of an item slot or of the second weapon slot (index -1). After unlocking,
/// updateObject refocuses the slot and refreshes the screen; when the player is short, the
/// luck-of-money prompt opens.
/// </summary>
public class UnlockItemConfirm : MonoBehaviour {
	public PlayerConfiguration.EquipSlot slot;
	public int index;
	public GameObject updateObject;

	public UILabel cashLabel;
	public UILabel goldLabel;

	public void updateData()
	{
		cashLabel.text = slot.resource.cash.ToString();
		goldLabel.text = slot.resource.gold.ToString();
	}

	void OnConfirm()
	{
		if (GameSetting.GetInstance().unlockSlot(slot))
		{
			updateObject.SendMessage("updateUnlockItemSlotForce", index);
			updateObject.SendMessage("UpdateDataInTable");
		}
		else
		{
			updateObject.SendMessage("ShowLuckOfMoney", slot.resource);
		}
		Destroy(gameObject);
	}

	void OnCancel()
	{
		Destroy(gameObject);
	}
}
