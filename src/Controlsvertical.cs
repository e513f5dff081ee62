/*
 * Turns button callbacks, touches inside two screen rects and the arrow keys into the static
 * SteeringEular value. The inputs only set the left and right flags. Each Update moves
 * Steeringtemp 0.1 toward the active side and publishes it, and any release zeroes both at once.
 */
using UnityEngine;

public class Controlsvertical : MonoBehaviour {
	
	Rect LeftRect;
	Rect RightRect;
	
	float Steeringtemp;
	
	bool left;
	bool right;
	/// <summary>
	/// Static, so other scripts read the current value through the class name.
	/// </summary>
	public static float SteeringEular;
	
	// Use this for initialization
	void Start () 
	{
		SteeringEular = 0;
	}
	
	public void OnBtnLeftPress()
	{
		// The left button raises the right flag, which pushes the value below zero.
		right=true;
		left = false;
	}
	public void OnBtnRightPress()
	{
		left = true;
		right=false;
	}

	public void OnBtnLeftRelease()
	{
		right=false;
		Steeringtemp = 0;
		SteeringEular = 0;
	}
	public void OnBtnRightRelease()
	{
		left = false;
		Steeringtemp = 0;
		SteeringEular = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			
			// Converts the touch to top-left-origin coordinates, the space the rects are tested
			// in.
			Vector3 fakeTouchPos = new Vector3(touch.position.x,Screen.height - touch.position.y);
			
			
			
			if (touch.phase == TouchPhase.Began) 
			{
				if (LeftRect.Contains (fakeTouchPos)) {
					right = true;
					left = false;
				}
				
				if (RightRect.Contains (fakeTouchPos)) {
					left = true;
					right = false;
				}
			}
			
			if (touch.phase == TouchPhase.Ended) 
			{
				if (LeftRect.Contains (fakeTouchPos)) {
					right = false;
					Steeringtemp = 0;
					SteeringEular = 0;
				}
				
				if (RightRect.Contains (fakeTouchPos)) {
					left = false;
					Steeringtemp = 0;
					SteeringEular = 0;
				}
			}
			
		}
		
		// From rest, about ten frames reach roughly +1 here or -1 below, since the value moves 0.1
		// per frame.
		if (left == true) {
			if (Steeringtemp <= 1) {
				
				Steeringtemp += 0.1f;
				SteeringEular = Steeringtemp;
			}
		}
		
		if (right == true) {
			if (Steeringtemp > -1) {
				Steeringtemp -= 0.1f;
				SteeringEular = Steeringtemp;
			}
		}
		
		
		
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			right = true;
			left = false;
		}
		
		// A key release resets steering immediately instead of easing it back.
		if (Input.GetKeyUp (KeyCode.LeftArrow)) {
			right = false;
			Steeringtemp = 0;
			SteeringEular = 0;
		}
		
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			left = true;
			right = false;
		}
		
		if (Input.GetKeyUp (KeyCode.RightArrow)) {
			left = false;
			Steeringtemp = 0;
			SteeringEular = 0;
		}
		
		
		
	}
	
	void OnGUI()
	{
	}
}
