using UnityEngine;

/// <summary>
/// This script should be attached to the content area of a scroll view.
/// </summary>
public class SprintDragContent : MonoBehaviour
{
	public SprintDraggablePanel draggablePanel;
	public UIPanel panel;
	
	/// <summary>
	/// When panel is set, its SprintDraggablePanel is used, being added if absent, and the panel
	/// reference is then cleared.
	/// </summary>
	void Awake()
	{
		// Backwards compatability since I can't add a panel to the drag script upon import
		if (panel != null)
		{
			if (draggablePanel == null)
			{
				draggablePanel = panel.GetComponent<SprintDraggablePanel>();
				if (draggablePanel == null) draggablePanel = panel.gameObject.AddComponent<SprintDraggablePanel>();
			}
			panel = null;
		}
	}
	
	void Start()
	{
		if (draggablePanel == null)
		{
			// Fallback: the nearest SprintDraggablePanel among the parents.
			draggablePanel = NGUITools.FindInParents<SprintDraggablePanel>(gameObject);
		}
	}
	
	// When the touch begins
	void OnPress (bool pressed)
	{
		// Input is forwarded only while this component is enabled, its object is active and a
		// panel was found.
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
			draggablePanel.Press(pressed);
	}
	
	// When the object gets dragged
	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
			draggablePanel.Drag();
	}
	
	// When the object gets scrolled
	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
			draggablePanel.Scroll(delta);
	}
}
