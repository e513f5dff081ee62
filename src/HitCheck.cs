using UnityEngine;

public class HitCheck : MonoBehaviour 
{

	public static bool hittingEnemy;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Debug.Log ("Hitting Enemy : " + hittingEnemy);
	}

	/// <summary>
	/// One shared static flag; it is cleared when any enemy car leaves, even if another is still
	/// inside.
	/// </summary>
	void OnTriggerStay(Collider colInfo)
	{
		if(colInfo.gameObject.tag == "EnemyCar")
		{
			hittingEnemy = true;
		}
	}

	void OnTriggerExit(Collider colInfo)
	{
		if(colInfo.gameObject.tag == "EnemyCar")
		{
			hittingEnemy = false;
		}
	}
}
