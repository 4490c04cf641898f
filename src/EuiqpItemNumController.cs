using UnityEngine;

/// <summary>
/// The count under an equip slot. -1 means the slot holds no item and shows nothing; an owned
/// count of 0 still shows 0.
/// </summary>
public class EuiqpItemNumController : MonoBehaviour {
	public UILabel numLabel;

	public void setNum(int num)
	{
		if (num < 0)
		{
			numLabel.gameObject.SetActive(false);
		}
		else
		{
			numLabel.gameObject.SetActive(true);
			numLabel.text = num.ToString();
		}
	}
}
