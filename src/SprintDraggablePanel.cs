using UnityEngine;

/// <summary>
/// Drags a clipped panel with the touch. The panel's transform moves by the drag and its clip
/// range the opposite way, so the clip window stays where it is while the content moves.
/// </summary>
public class SprintDraggablePanel : MonoBehaviour {
	bool pressed;

	public void Press(bool pressed)
	{
		this.pressed = pressed;
	}

	public void Drag()
	{
		if (pressed)
		{
			Vector2 delta = UICamera.currentTouch.delta;
			move(delta.x, delta.y);
		}
	}

	public void Scroll(float delta)
	{
		move(0f, delta);
	}

	void move(float x, float y)
	{
		transform.localPosition = transform.localPosition + new Vector3(x, y, 0f);
		UIPanel panel = GetComponent<UIPanel>();
		Vector4 clip = panel.clipRange;
		clip.x -= x;
		clip.y -= y;
		panel.clipRange = clip;
	}
}
