using UnityEngine;

public class GameSetup : MonoBehaviour 
{
	public GameObject levelFinishDialogue;
	public GameObject gameOverDialogue;

	// Set by MoveTowards when its path ends.
	public static bool isLevelFinish;
	bool isLevelEnded;

	// Use this for initialization
	void Start () 
	{
		isLevelFinish = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isLevelFinish) 
		{
			LevelFinish (3f);
		}
	}

	/// <summary>
	/// Called every frame once the kill target is met; the level ends only once.
	/// </summary>
	public void LevelFinish (float delay)
	{
		EndLevel ("ShowLevelFinish", delay);
	}

	public void GameOver (float delay)
	{
		EndLevel ("ShowGameOver", delay);
	}

	void EndLevel (string show, float delay)
	{
		if (!isLevelEnded) 
		{
			isLevelEnded = true;
			Invoke (show, delay);
		}
	}

	void ShowLevelFinish ()
	{
		levelFinishDialogue.SetActive (true);
		Time.timeScale = 0;
	}

	void ShowGameOver ()
	{
		gameOverDialogue.SetActive (true);
		Time.timeScale = 0;
	}
}
