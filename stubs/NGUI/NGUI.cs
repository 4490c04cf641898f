// Stand-in for the NGUI UI kit: only the widgets and helpers the game's scripts call. Nothing is
// drawn; labels, sprites, grids and panels keep the values the scripts set.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight;
	public bool repositionNow;

	// Lays the children out in a column in child order: child i at local y = -i * cellHeight.
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(0f, -i * cellHeight, t.localPosition.z);
		}
		repositionNow = false;
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	// Drawing: does nothing here.
	public void Refresh()
	{
	}
}

public class UIScrollBar : MonoBehaviour
{
	// Drawing: does nothing here.
	public void ForceUpdate()
	{
	}
}

public class SpringPanel : MonoBehaviour
{
}

public static class NGUITools
{
	// The object itself, then its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// Active in the hierarchy.
	public static bool GetActive(GameObject go)
	{
		return go.activeInHierarchy;
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		// The drag delta of the touch NGUI's input is handling.
		public Vector2 delta;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
