using System.Collections;
using UnityEngine;

/// <summary>
/// A decoy that draws the zombies. When its stage ends it lingers a moment, then removes itself.
/// </summary>
public class ZombieAttractTarget : MonoBehaviour {
	public float dieDelay = 0.5f;

	public IEnumerator die()
	{
		yield return new WaitForSeconds(dieDelay);
		Destroy(gameObject);
	}
}
