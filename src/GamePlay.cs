using UnityEngine;

public class GamePlay : MonoBehaviour 
{
	public int maxTarget;

	[HideInInspector]
	public static int targetCount;

	// Use this for initialization
	void Start () 
	{
		targetCount = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Uses equality, so a count that passes maxTarget never triggers; LevelFinish is called
		// again every frame once equal.
		if (targetCount == maxTarget) 
		{
			GameObject.Find("MainCamera").GetComponent<GameSetup>().LevelFinish(3f);
		}
	}
}
