/*
 * Base component for one timed mission event. activeSZEvent starts a coroutine that waits
 * startTime, calls OnEventStart, waits until endTime, calls OnEventEnd, sets isDone and raises
 * OnEventDone.
 */
using System;
using UnityEngine;
using System.Collections;


public class SZEvent : MonoBehaviour {
	public int _fkInstanceID;
	// start time
	public float startTime;
	// end time
	public float endTime;
	public StaticMissionContent.Mission mission;
	
	[HideInInspector]
	public bool isDone;
	
	public Action<SZEvent> OnEventDone;
	
	public class Data{
		public Data()
		{

		}
	}
	
	// Use this for initialization
	protected virtual void Start () {
		
	}
	
	// Update is called once per frame
	protected void Update () {
		
	}
	
	public virtual void activeSZEvent()
	{
		isDone = false;
		StartCoroutine(waitForEvent());
	}
	
	
	protected IEnumerator waitForEvent()
	{
		// A negative startTime does nothing, so isDone stays false and OnEventDone is never
		// raised.
		if(startTime>=0)
		{
			yield return new WaitForSeconds(startTime);
			
			OnEventStart();
			
			if(startTime > endTime && endTime > 0)
			{
				Debug.Log("startTime>endTime");
			}
			// endTime counts from activation: with startTime 2 and endTime 5, the event ends 3
			// seconds after it starts.
			yield return new WaitForSeconds(endTime-startTime);
			
			OnEventEnd();
			isDone = true;
			OnEventDone(this);
		}
	}
		
	protected virtual void OnEventStart()
	{
		
	}
	
	protected virtual void OnEventEnd()
	{
		
	}
	
	protected void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position,"downArrow.png");
	}
}
