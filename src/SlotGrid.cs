/*
 * Animates a reel upward for a set time, with speed taken from a curve. It then eases the reel to
 * the nearest cell. It keeps the reel within one full set of sprites by wrapping.
 */
using UnityEngine;

public class SlotGrid : MonoBehaviour {
	public float leftTweenTime;
	public AnimationCurve speedCurve;
	UIGrid grid;
	float originalY;
	float currentTime;
	
	const float backDuration = 0.5f;
	float currentBackTime;
	// Use this for initialization
	void Start () {
		grid = GetComponent<UIGrid>();
		originalY = transform.position.y;
		currentBackTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(leftTweenTime > currentTime)
		{
			// The curve gets time as a fraction of the spin, 0 to 1, and its value is added to y
			// every frame.
			float speed = speedCurve.Evaluate(currentTime/leftTweenTime);
			transform.position = new Vector3(transform.position.x,transform.position.y+speed,transform.position.z);
			currentTime += Time.deltaTime;
		}
		else
		{
			if(currentBackTime>0)
			{
				float yPos = transform.position.y;
				// Rounds the offset to the nearest cell: with cellHeight 0.1 and an offset of
				// 0.23, num is (int)(2.3 + 0.5) = 2, so the reel moves toward originalY + 0.2.
				int num = (int)((yPos-originalY)/grid.cellHeight+0.5f);
				yPos = originalY + num*grid.cellHeight;
				Vector3 targetPos = new Vector3(transform.position.x,yPos,transform.position.z);
				// The lerp factor grows from 0 toward 1 as currentBackTime counts down from
				// backDuration.
				transform.position = Vector3.Lerp(transform.position,targetPos,1-(currentBackTime/backDuration) );
				currentBackTime -= Time.deltaTime;
			}
			
		}
		
		Debug.Log("num:"+(int)((transform.position.y-originalY)/grid.cellHeight+0.5f));
		
		// Past childCount - 3 cells (one full set of sprites), the reel jumps back by that span;
		// the repeated three items make the jump unseen. Going below originalY jumps forward by
		// the same span.
		if(transform.position.y>originalY+grid.cellHeight*(transform.childCount-3))
		{
			Debug.Log("Here:"+transform.position.y+" "+grid.cellHeight+" "+transform.childCount+" "+originalY);
			transform.position = new Vector3(transform.position.x,transform.position.y-grid.cellHeight*(transform.childCount-3),transform.position.z);
		}
		
		if(transform.position.y<originalY)
		{
			transform.position = new Vector3(transform.position.x,transform.position.y+grid.cellHeight*(transform.childCount-3),transform.position.z);
		}
	}
	
	/// <summary>
	/// Restarts the spin clock and arms the snap that follows it.
	/// </summary>
	public void startSlot(float time)
	{
		leftTweenTime = time;
		currentTime = 0;
		
		currentBackTime = backDuration;
	}
}
