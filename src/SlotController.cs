/*
 * Sets up three slot reels and spins them one at a time. Start fills each UIGrid with spin items
 * whose sprite names come from that reel's array. Each OnSpin method hands a random duration to
 * the SlotGrid on that reel, which moves it and snaps it to a cell. OnBack returns to the previous
 * level.
 */
using UnityEngine;

public class SlotController : MonoBehaviour {
	string[] leftSpinItems = {"newslots_item_20","newslots_item_21","newslots_item_22","newslots_item_23","newslots_item_24"};
	string[] midSpinItems = {"newslots_item_25","newslots_item_26","newslots_item_27","newslots_item_28","newslots_item_29","newslots_item_30","newslots_item_31","newslots_item_32","newslots_item_33"};
	string[] rightSpinItems = {"newslots_item_25","newslots_item_26","newslots_item_27","newslots_item_28","newslots_item_29","newslots_item_30","newslots_item_31","newslots_item_32","newslots_item_33"};
	
	public UIGrid leftGrid;
	public UIGrid midGrid;
	public UIGrid rightGrid;
	
	Vector3 spinItemDefaultPosition = new Vector3(0,-0.1224549f,-0.9999964f);
	Vector3 spinItemDefaultScale = new Vector3(0.9124998f,0.4625f,1.0f);
	
	float zeroSpinGridY;
	
	public GameObject spinItem;
	// Use this for initialization
	void Start () {
		initSpinItems(leftGrid,leftSpinItems);
		initSpinItems(midGrid,midSpinItems);
		initSpinItems(rightGrid,rightSpinItems);
	
		zeroSpinGridY = leftGrid.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void initSpinItems(UIGrid grid,string[] sprites)
	{
		
		// Destroy takes effect at the end of the frame, so the old children are also detached,
		// to keep them out of Reposition below.
		foreach(Transform t in grid.transform)
		{
			Destroy(t.gameObject);
		}
		grid.transform.DetachChildren();
		// Adds three extra items, whose sprites repeat the first three: the left reel's 5 sprites
		// make 8 children, with items 5, 6 and 7 showing sprites 0, 1 and 2. SlotGrid wraps by
		// childCount - 3 cells.
		for(int i=0;i<sprites.Length+3;i++)
		{
			int index = i % sprites.Length;
			GameObject go = Instantiate(spinItem) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = spinItem.transform.localScale;
			
			UISprite us = go.GetComponent<UISprite>();
			
			us.spriteName = sprites[index];
		}
		grid.Reposition();
	}
	
	
	public void OnSpinLeft()
	{
		SlotGrid slotGrid = leftGrid.gameObject.GetComponent<SlotGrid>();
		// Spins for 3.5 to 4 seconds; each reel starts on its own button.
		slotGrid.startSlot(3+Random.Range(0.5f,1f));
	}
	
	public void OnSpinMid()
	{
		Debug.Log("MID:"+midGrid.transform.position.x+" "+midGrid.transform.position.y);
		SlotGrid slotGrid = midGrid.gameObject.GetComponent<SlotGrid>();
		slotGrid.startSlot(3+Random.Range(0.5f,1f));
	}
	
	public void OnSpinRight()
	{
		SlotGrid slotGrid = rightGrid.gameObject.GetComponent<SlotGrid>();
		slotGrid.startSlot(3+Random.Range(0.5f,1f));
	}
	
	public void OnBack()
	{
		LevelController.GetInstance().backLastLevel();
	}
}
