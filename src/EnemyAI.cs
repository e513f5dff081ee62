using UnityEngine;

public class EnemyAI : MonoBehaviour 
{
	
	Transform target;
	
	double nextAttack;
	public bool isAlive;
	
	public GameObject bulletPrefab;
	public Transform bulletSpawn;
	public GameObject fireGun;
	
	public float lookAtRange = 20f;
	public float chaseRange = 10f;
	public float attackRange = 7f;
	double attackRate = 5;
	
	
	public float moveSpeed = 2f;
	
	
	public float FireSpeed = 5000;
	
	//These Floats are used to change the speed of enemy from inspector
	public float damping = 6f;
	// Use this for initialization
	void Start () 
	{
		isAlive = true;
		// Assigning attack rate to the length of a certain animation
		attackRate = gameObject.GetComponent<Animation>()["shoot"].length;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Searched every frame; this throws if no object is tagged Player.
		target = GameObject.FindGameObjectWithTag("Player").transform; 
		
		if (isAlive) 
		{

			double distanceEnemyToTarget = Vector3.Distance(target.position,transform.position);
			// Inside lookAtRange the enemy stops patrolling and turns toward the player; it fires
			// only within attackRange and while the player lives.
			if (distanceEnemyToTarget <= lookAtRange) 
			{
				GetComponent<NavMeshMovement>().enabled = false;
				GetComponent<NavMeshAgent>().enabled = false;
				LookAt();
				if (distanceEnemyToTarget < chaseRange && distanceEnemyToTarget> attackRange)
				{
					Chase ();
				}
				else if(distanceEnemyToTarget <= attackRange && !HealthManager.playerDead)
				{
					Attack();
				}
			}   
			else if(distanceEnemyToTarget > lookAtRange)
			{
				GetComponent<NavMeshMovement>().enabled = true;
				GetComponent<NavMeshAgent>().enabled = true;
				GetComponent<Animation> ().CrossFade("walk");
				moveSpeed = 2;
			}
		}
		
	}
	
	void Attack()
	{
		
		Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 6);
		GetComponent<Animation>().Play("shoot");
		
		if (Time.time > nextAttack) 
		{
			
			nextAttack = Time.time + attackRate;  
			
			GameObject newBullet = (GameObject)Instantiate (bulletPrefab,bulletSpawn.position,bulletSpawn.rotation);
			// FireSpeed is scaled by fixedDeltaTime: 5000 times 0.02 gives 100 units a second at
			// the default step.
			newBullet.GetComponent<Rigidbody>().velocity=newBullet.transform.forward*FireSpeed*Time.fixedDeltaTime;
			
			Destroy(newBullet,5);
			
		}
		
		
	}
	void LookAt()
	{
		
		Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 6);
		// idle animation is played here
		GetComponent<Animation> ().CrossFade("idle");
	}
	
	void Chase()
	{
		
		moveSpeed = 4;
		Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 6);
		//walking animation is played here
		GetComponent<Animation>().CrossFade("walk");
		transform.position = Vector3.MoveTowards(transform.position, target.position, moveSpeed * Time.deltaTime);
		
		
		
		
	}
	
	
	
}
