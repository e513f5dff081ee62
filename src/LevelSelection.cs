using UnityEngine;

public class LevelSelection : MonoBehaviour 
{
	// The chosen level; BulletScript reads it for the damage to the player.
	public static int LevelSelect;

	public void SelectLevel (int level)
	{
		LevelSelect = level;
		Application.LoadLevel (Application.loadedLevel + 1);
	}
}
