/*
 * Turns an enemy car into a wreck when a bullet calls Destroy(GameObject). It sets isDestroyed,
 * stops navigation, pushes the car along the bullet's heading and attaches fire. After 3 seconds
 * it adds an explosion and removes the car 5 seconds later, about 8 seconds in all.
 */
using UnityEngine;
using System.Collections;

public class CarDestruction : MonoBehaviour {
	
	public GameObject Explosion;
	public GameObject Fire;
	
	public bool isDestroyed;
	// Use this for initialization
	void Start () 
	{
		isDestroyed = false;		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Destroy (GameObject hittingObject)
	{
		isDestroyed = true;
		// Navigation is turned off only when a NavMeshMovement exists, and the NavMeshAgent is
		// expected to be on the same object.
		if(GetComponent<NavMeshMovement>() != null)
		{
			GetComponent<NavMeshAgent>().enabled = false;
			GetComponent<NavMeshMovement>().enabled = false;
		}

		GetComponent<Rigidbody> ().AddForce(hittingObject.transform.forward * 1000);

		GameObject shimmerFire = (GameObject)Instantiate (Fire, transform.position, transform.rotation);
		// Parenting keeps the fire on the moving car and removes it together with the car.
		shimmerFire.transform.parent = gameObject.transform;
		StartCoroutine ("ExplosionDelay");
	}

	IEnumerator ExplosionDelay()
	{
		yield return new WaitForSeconds (3.0f);

		GameObject explosion = (GameObject)Instantiate (Explosion, gameObject.transform.position, gameObject.transform.rotation);
		explosion.transform.parent = gameObject.transform;
		Destroy (gameObject, 5);
	}
}
