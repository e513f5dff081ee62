/*
 * Resolves what a bullet hits, using both a short forward raycast each frame and physics contact;
 * whichever reports a hit first wins, because both check and set fireHit. On a hit it spawns
 * explosion effects, sends ApplyDamage to a Player- or EnemyRobot-tagged target and hands an
 * EnemyCar to its CarDestruction. It then destroys the bullet. Start scales palyerDamage by the
 * selected level.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour 
{
	public GameObject hitExplosionPrefab;
	/// <summary>
	/// Set by whichever hit path runs first, so one bullet deals damage only once even if the ray
	/// and a collision both report it before Destroy takes effect.
	/// </summary>
	bool fireHit;
	public float palyerDamage;
	public float enemyDamage;
	public bool selfDestruct = true;
	// Use this for initialization
	void Start () 
	{
		if (selfDestruct) 
		{
			SelfDestruction ();
		}
		// Level tiers: LevelSelect 7 gives 6, 12 gives 8 and 20 gives 10; levels of 5 or below,
		// and above 20, keep the Inspector value.
		if(LevelSelection.LevelSelect >5 && LevelSelection.LevelSelect <= 10)
		{
			palyerDamage = 6;
		}
		else if (LevelSelection.LevelSelect >10 && LevelSelection.LevelSelect <= 15) 
		{
			palyerDamage = 8;
		}
		else if (LevelSelection.LevelSelect >15 && LevelSelection.LevelSelect <= 20) 
		{
			palyerDamage = 10;
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		RaycastHit hit;
		// The 1.3 unit ray lets a fast bullet register a hit just before it touches the target.
		if (!fireHit && Physics.Raycast (transform.position, transform.forward, out hit, 1.3f)) 
		{				
			fireHit = true;
			// Two effects are spawned, one at the struck object's pivot and one at the exact hit
			// point, and each is removed after 3 seconds.
			GameObject explosion = (GameObject)Instantiate (hitExplosionPrefab, hit.transform.position , hit.transform.rotation);
			GameObject explosion2 = (GameObject)Instantiate(hitExplosionPrefab,hit.point,Quaternion.identity);
			Destroy (explosion,3);
			Destroy (explosion2,3);
			if (hit.transform.tag == "Player") 
			{
				// RequireReceiver makes Unity log an error if the target has no ApplyDamage
				// method.
				hit.transform.gameObject.SendMessage ("ApplyDamage", palyerDamage, SendMessageOptions.RequireReceiver);
			}
			else if(hit.transform.tag == "EnemyRobot")
			{
				hit.transform.gameObject.SendMessage ("ApplyDamage", enemyDamage, SendMessageOptions.RequireReceiver); 
			}
			// The isDestroyed test keeps a car that is already wrecking from being pushed and set
			// on fire again.
			if(hit.transform.gameObject.tag == "EnemyCar" && !hit.transform.gameObject.GetComponent<CarDestruction>().isDestroyed)
			{
				// The bullet passes itself so CarDestruction can push the car along the bullet's
				// forward direction.
				hit.transform.gameObject.GetComponent<CarDestruction> ().Destroy (gameObject);
			}
			
			Destroy (gameObject);
			
		}
		
		Debug.DrawRay(transform.position, transform.forward * 1.3f, Color.green);
	}



	void SelfDestruction ()
	{
		Destroy (gameObject, 5);
	}

	void OnCollisionEnter (Collision colInfo)
	{		
		if (!fireHit) {		
			fireHit = true;
			// Only the first contact point is used to place the explosion.
			GameObject explosion = (GameObject)Instantiate (hitExplosionPrefab, colInfo.contacts [0].point, Quaternion.identity);
			
			Destroy (explosion, 3);
			
			if (colInfo.transform.tag == "Player") 
			{
				colInfo.transform.gameObject.SendMessage ("ApplyDamage", palyerDamage, SendMessageOptions.RequireReceiver);
			}
			else if(colInfo.transform.tag == "EnemyRobot")
			{
				colInfo.transform.gameObject.SendMessage ("ApplyDamage", enemyDamage, SendMessageOptions.RequireReceiver); 
			}
			// Destroy is deferred to the end of the frame, so gameObject is still valid when it is
			// passed to CarDestruction below.
			Destroy (gameObject);
			
			if(colInfo.transform.gameObject.tag == "EnemyCar" && !colInfo.transform.gameObject.GetComponent<CarDestruction>().isDestroyed)
			{
				colInfo.transform.gameObject.GetComponent<CarDestruction>().Destroy(gameObject);

			}
			
			
		}

	}
}
