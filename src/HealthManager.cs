/*
 * Tracks health for a player or an enemy, which takes damage through the ApplyDamage message that
 * bullets and DamageHandler send. Update refreshes the health bar and smoke. The first time health
 * reaches zero, it runs the death path once, guarded by characterDead. An enemy stops its AI,
 * counts toward GamePlay.targetCount and pays 10 cash; the player sets the static playerDead and
 * asks GameSetup for game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour 
{
	public enum BehaviourAction
	{
		player,
		enemy
	};
	
	public float currentHealth;
	public float maxHealth = 100f;
	public Image healthProgress;


	AudioSource audioSource;
	public AudioClip deathSound;
	public bool characterDead;
	/// <summary>
	/// Static and reset in every Start; EnemyAI reads it to stop attacking.
	/// </summary>
	public static bool playerDead;
	public ParticleSystem smokeParticles;
	GameObject MainCamera;
	public GameObject wreckedPrefab;
	Vector3 initialPosition;
	Vector3 initialRotation;
	public BehaviourAction behaviour;
	int resetCount;


	// Use this for initialization
	void Start () 
	{
		playerDead = false;
		characterDead = false;
		currentHealth = maxHealth;
		MainCamera = GameObject.Find ("MainCamera");
		if (GetComponent<AudioSource> ()) 
		{
			audioSource = GetComponent<AudioSource> ();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (healthProgress) 
		{
			// For example, 45 of 100 gives a 0.45 fill; smoke shows below 30 while the character
			// is alive.
			healthProgress.fillAmount = currentHealth/maxHealth;
			if(currentHealth < 30 && !characterDead)
			{
				smokeParticles.gameObject.SetActive(true);
			}
			else
			{
				smokeParticles.gameObject.SetActive(false);
			}
		}
		
		if (currentHealth <= 0 && !characterDead) 
		{			
			// Set first so this block runs only once per death.
			characterDead = true;
			if(behaviour == BehaviourAction.enemy )
			{
				GetComponent<EnemyAI>().isAlive = false;
				GetComponent<bl_MiniMapItem>().DestroyItem(true);
				GetComponent<Animation>().Play("death");
				GamePlay.targetCount ++;
				// CashPref is the same saved balance that PlayerSelection shows and spends.
				PlayerPrefs.SetInt("CashPref",PlayerPrefs.GetInt("CashPref") + 10); 

				if(wreckedPrefab)
				{
					GameObject wreck = (GameObject) Instantiate(wreckedPrefab,transform.position,transform.rotation);
					
					foreach(Rigidbody rb in wreck.GetComponentsInChildren<Rigidbody>()){
						
						rb.AddForce(transform.forward, ForceMode.VelocityChange);
						Destroy (gameObject);
					}
				}
			}
			
			else if(behaviour == BehaviourAction.player)
			{
				playerDead = true;
				MainCamera.GetComponent<GameSetup>().GameOver(2f);
			}
			
		}
		
	}
	
	public void ApplyDamage(float hitDamage)
	{
		currentHealth -= hitDamage;

		if(behaviour == BehaviourAction.player)
		{
			// On the fatal hit Update has not yet set characterDead, so the death animation starts
			// here; FinishGame clears the flag 3 seconds later.
			if(currentHealth <=0 && !characterDead)
			{
				GetComponent<Animator>().SetBool("isDead", true);
				Invoke ("FinishGame", 3);
			}
		}
	}
	
	void OnCollisionEnter(Collision colInfo)
	{ 
	}

	void FinishGame()
	{
		GetComponent<Animator>().SetBool("isDead", false);
	}

}
