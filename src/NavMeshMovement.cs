using UnityEngine;

public class NavMeshMovement : MonoBehaviour 
{
	// Its children are the patrol points, in order.
	public Transform points;
	int destPoint;
	NavMeshAgent agent;

	// Use this for initialization
	void Start () 
	{
		agent = GetComponent<NavMeshAgent> ();
		GotoNextPoint ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (agent.enabled && agent.remainingDistance < 0.5f) 
		{
			GotoNextPoint ();
		}
	}

	void GotoNextPoint ()
	{
		agent.destination = points.GetChild (destPoint).position;
		destPoint = (destPoint + 1) % points.childCount;
	}
}
