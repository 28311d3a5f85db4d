using UnityEngine;

/// <summary>
/// On-screen pad on the object tagged "joystick". Its arrow buttons send PressLeft and PressRight;
/// the direction is held until the other arrow or Reset.
/// </summary>
public class VPad : MonoBehaviour {
	private bool left;
	private bool right;

	public bool GetLeft(){
		return left;
	}

	public bool GetRight(){
		return right;
	}

	public void PressLeft(){
		left = true;
		right = false;
	}

	public void PressRight(){
		right = true;
		left = false;
	}

	/// <summary>
	/// Lets go of both directions.
	/// </summary>
	public void Reset(){
		left = false;
		right = false;
	}
}
