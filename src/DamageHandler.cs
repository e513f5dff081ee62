/*
 * Deals contact damage on collision, depending on the role. A player body damages an EnemyCar only
 * while HitCheck.hittingEnemy is set, and an enemy body damages the Player only while that flag is
 * clear. The damage is sent as an ApplyDamage message carrying applyDamage.
 */
using UnityEngine;

public class DamageHandler : MonoBehaviour
{
	public enum BehaviourAction
	{
		player,
		enemy
	};
		
	public float applyDamage;
	bool inHitCondition;
	public BehaviourAction behaviour;
	// Use this for initialization
	void Start () 
	{
		inHitCondition = false;	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copies the static flag every frame, so it can trail the flag by up to one frame.
		inHitCondition = HitCheck.hittingEnemy;
	}
	
	public void OnDrawGizmos() 
	{
	}
	
	void OnCollisionEnter(Collision colInfo)
	{ 
		if(behaviour == BehaviourAction.player)
		{
			if(inHitCondition && colInfo.gameObject.tag == "EnemyCar" && HitCheck.hittingEnemy) 
			{
				colInfo.gameObject.SendMessage("ApplyDamage", applyDamage, SendMessageOptions.RequireReceiver);
			}
		}
		
		else if(behaviour == BehaviourAction.enemy)
		{
			if(colInfo.gameObject.tag == "Player" && !HitCheck.hittingEnemy) 
			{
				colInfo.gameObject.SendMessage("ApplyDamage", applyDamage, SendMessageOptions.RequireReceiver);
			}
		}

	}
	
}
