using UnityEngine;

public class MoveTowards : MonoBehaviour 
{
	Transform target;
	public Transform[] targertArray;
	//When you want to drag this script on a enemy , you must instantiate an empty objcet and put its transform componet
	public Transform MovingPoints;
	int pointCount;
	float distance;
	public bool isMove;
	static bool addCalled;
	public bool isPickedUp;
	public bool isDropped;
	
	
	
	//These Floats are used to change the speed of enemy from inspector
	public float moveSpeed = 5f;
	public float damping = 6f;
	public float gravity = 6f;

	/// <summary>
	/// Child order under MovingPoints sets the patrol order; with no MovingPoints the inspector
	/// array is used as is and must not be empty.
	/// </summary>
	void Start () 
	{
		pointCount = 0;
		if (MovingPoints) 
		{
			int targetPoints = MovingPoints.transform.childCount;
			targertArray = new Transform[targetPoints];
			for (int i = 0; i < targertArray.Length; i++) 
			{
				targertArray[i] = MovingPoints.transform.GetChild(i);
			}
		}
		target = targertArray[0];


	}
		
	void Update()
	{
		if (targertArray.Length != 0) 
		{
			target = targertArray[pointCount];
		}
		distance = Vector3.Distance(transform.position, target.position);
		// Exact float equality; MoveTowards lands exactly on the point once the remaining distance
		// is under one frame's step.
		if (distance == 0) 
		{
			pointCount = pointCount + 1;
			Debug.Log("Point Count" + pointCount);
		}

		// After the last point the index wraps to 0, movement stops and the level is flagged
		// finished.
		if (pointCount == targertArray.Length) 
		{
			Debug.Log("Array length" + targertArray.Length);
			Debug.Log ("Reached");
			this.gameObject.GetComponent<Animation>().CrossFade("idle");
			isMove = false;
			pointCount = 0;
			GameSetup.isLevelFinish = true;

		}



		
		if(isMove)
		{
			Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);

			transform.position = Vector3.MoveTowards(transform.position, target.position, moveSpeed * Time.deltaTime);
			transform.LookAt(transform.position);
		}

		
	}
}
