/*
 * Tests for the SlotController reels driven by SlotGrid, and for SprintDragContent moving a
 * UIPanel. Slot builds three reels under an inactive root, activates it and runs one frame, so the
 * opening fill is in place before any assert. Each reel's speedCurve is a constant 3.
 */
using System;
using UnityEngine;
using Xunit;

public class SlotTests
{
	/// <summary>
	/// Per reel, the first sprite number and how many sprites the reel cycles through.
	/// </summary>
	static readonly int[] first = { 20, 25, 25 }, count = { 5, 9, 9 };

	// Three reels (cells 10 high, at y 7, each holding an old item) that spin 3 up a frame, and the
	// item prefab beside them.
	static UIGrid[] Slot(out SlotController slot)
	{
		Scene.Fresh();
		GameObject root = Scene.Root("Slot");
		slot = root.AddComponent<SlotController>();
		slot.spinItem = Scene.Add<UISprite>(root, "item").gameObject;
		UIGrid[] grids = new UIGrid[3];
		for (int g = 0; g < 3; g++)
		{
			grids[g] = Scene.Add<UIGrid>(root, "grid" + g);
			grids[g].cellHeight = 10f;
			grids[g].transform.localPosition = new Vector3(g, 7f, 0f);
			grids[g].gameObject.AddComponent<SlotGrid>().speedCurve = new AnimationCurve(new Keyframe(0f, 3f));
			Scene.Add<UISprite>(grids[g].gameObject, "old");
		}
		slot.leftGrid = grids[0];
		slot.midGrid = grids[1];
		slot.rightGrid = grids[2];
		root.SetActive(true);
		Engine.Frame(0.02f);
		return grids;
	}

	[Fact]
	public void OpeningFillsEachReelWithItsSpritesPlusThreeRepeatsInAColumn()
	{
		UIGrid[] grids = Slot(out SlotController slot);
		for (int g = 0; g < 3; g++)
		{
			Assert.Equal(count[g] + 3, grids[g].transform.childCount);
			for (int i = 0; i < count[g] + 3; i++)
			{
				Transform t = grids[g].transform.GetChild(i);
				// Child i shows sprite first + i mod count and sits 10 below the one before. Reel
				// 0 therefore runs 20 to 24 and then 20, 21, 22 again, from y 0 down to −70, and
				// the old sprite is gone.
				Assert.Equal("newslots_item_" + (first[g] + i % count[g]), t.GetComponent<UISprite>().spriteName);
				Assert.Equal(-10f * i, t.localPosition.y);
			}
		}
	}

	[Fact]
	public void EachSpinButtonSpinsItsReel3_5To4SecondsThenSettlesOnACellWithinTheStrip_BackGoesBack()
	{
		UIGrid[] grids = Slot(out SlotController slot);
		slot.OnSpinLeft();
		slot.OnSpinMid();
		slot.OnSpinRight();
		// Offsets in cells, f frames of 0.02 s after the spins: still moving at 3.42 s, settled by 4.62 s.
		float[] cells = new float[3];
		// Each frame is 0.02 s, so frame 171 is 3.42 s and frame 231 is 4.62 s after the spins.
		for (int f = 0; f < 232; f++)
		{
			for (int g = 0; g < 3; g++)
			{
				float was = cells[g];
				// The reel's world y minus its start of 7, divided by the cell height of 10, stays
				// between 0 and count.
				cells[g] = (grids[g].transform.position.y - 7f) / 10f;
				Assert.InRange(cells[g], 0f, count[g]);
				if (f == 171)
					Assert.NotEqual(was, cells[g]);
				if (f == 231)
				{
					Assert.Equal(was, cells[g]);
					Assert.Equal(Math.Round(cells[g]), cells[g], 3);
				}
			}
			Engine.Frame(0.02f);
		}
		// Menu and then Slot are loaded, so OnBack has Menu to return to.
		Application.LoadLevel("Menu");
		LevelController.GetInstance().loadLevel("Slot");
		slot.OnBack();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void DragAndScrollMoveThePanelAgainstItsClip_NotWhenReleasedOrDisabled()
	{
		Scene.Fresh();
		GameObject root = Scene.Root("UI");
		UIPanel panel = Scene.Add<UIPanel>(root, "panel");
		SprintDragContent given = Scene.Add<SprintDragContent>(root, "given");
		given.panel = panel;
		SprintDragContent inner = Scene.Add<SprintDragContent>(panel.gameObject, "inner");
		root.SetActive(true);
		Engine.Frame(0.02f);
		// Checks the panel offset and that clipRange is its negation.
		Action<float, float> at = (x, y) =>
		{
			Assert.Equal(new Vector3(x, y, 0f), panel.transform.localPosition);
			Assert.Equal(new Vector4(-x, -y, 0f, 0f), panel.clipRange);
		};
		UICamera.currentTouch.delta = new Vector2(3f, -4f);
		given.gameObject.SendMessage("OnPress", true);
		given.gameObject.SendMessage("OnDrag", UICamera.currentTouch.delta);
		inner.gameObject.SendMessage("OnScroll", 5f);
		// The drag adds (3, −4) and the scroll on the panel's child adds 5 to y, giving (3, 1).
		at(3f, 1f);
		inner.enabled = false;
		inner.gameObject.SendMessage("OnScroll", 5f);
		given.gameObject.SendMessage("OnPress", false);
		given.gameObject.SendMessage("OnDrag", UICamera.currentTouch.delta);
		// Neither the disabled child nor a drag after release moves the panel.
		at(3f, 1f);
	}
}
