using UnityEngine;

/// <summary>
/// Puts the weapon in the focused hand (left, blank for an empty hand) beside a candidate (right),
/// each with the stats of its current level. Each side's labels are, in order: name, damage, fire
/// rate, reload rate, ammo and accuracy.
/// </summary>
public class EquipWeaponCompareManager : MonoBehaviour {
	public UserWeapon leftWeapon;
	public UserWeapon rightWeapon;

	public UILabel[] leftLabels;
	public UILabel[] rightLabels;

	public void UpdateData()
	{
		showWeapon(leftWeapon, leftLabels);
		showWeapon(rightWeapon, rightLabels);
	}

	void showWeapon(UserWeapon weapon, UILabel[] labels)
	{
		string[] texts = {"", "", "", "", "", ""};
		if (weapon != null)
		{
			WeaponConfiguration.WeaponProperty property = weapon.property;
			texts = new string[] {weapon.showName, property.damage.ToString(), property.fireRate.ToString(),
				property.reloadRate.ToString(), property.ammo.ToString(), property.acc.ToString()};
		}
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].text = texts[i];
		}
	}
}
