/*
 * Each loadLevel or loadLevelAsync call pushes the name of the level being left,
 * loadLevelWithClearStack empties that history, and backLastLevel pops and loads the newest name.
 * All of these go through the one instance that GetInstance creates on its first call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's levels and remembers the way back. transmitObject hands a value to the next
/// level.
/// </summary>
public class LevelController {
	static LevelController mLevelController;

	public object transmitObject;

	List<string> levelStack = new List<string>();

	public static LevelController GetInstance()
	{
		if (mLevelController == null)
		{
			mLevelController = new LevelController();
		}
		return mLevelController;
	}

	public void loadLevel(string name)
	{
		levelStack.Add(Application.loadedLevelName);
		Application.LoadLevel(name);
	}

	public void loadLevelAsync(string name)
	{
		levelStack.Add(Application.loadedLevelName);
		Application.LoadLevelAsync(name);
	}

	public void loadLevelWithClearStack(string name)
	{
		levelStack.Clear();
		Application.LoadLevel(name);
	}

	public void backLastLevel()
	{
		// With an empty history, as right after loadLevelWithClearStack, going back does nothing.
		if (levelStack.Count > 0)
		{
			string name = levelStack[levelStack.Count - 1];
			levelStack.RemoveAt(levelStack.Count - 1);
			Application.LoadLevel(name);
		}
	}
}
