using UnityEngine;

/// <summary>
/// The mission camera's look.
/// </summary>
public class SmoothMouseLook : MonoBehaviour {
	// Turns the camera back to straight ahead.
	public void resetRotation()
	{
		transform.localRotation = Quaternion.identity;
	}
}
