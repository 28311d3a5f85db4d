using UnityEngine;

// this script checks how fast the Rigidbody2D is going, and
// slows it down if it goes too fast
public class LimitVelocity : MonoBehaviour {
	/// <summary>
	/// Static count shared by every instance, used to stack each debug label below the one before.
	/// </summary>
	private static int totalScripts = 0;
	private int scriptNumber;
	public float maxHorizontalVelocity = 10;

	// used to separate the barrels when displaying debug text
	public int debugGUISpace = 30;
	
	void Start () {
		scriptNumber = totalScripts;
		totalScripts++;
	}
	
    // FixedUpdate is called right before physics are simulated
	void FixedUpdate () {
        // grab velocity vector
		Vector3 tempVelocity = GetComponent<Rigidbody2D>().velocity;
        // force X component down to +- [max] value
		tempVelocity.x = Mathf.Clamp (tempVelocity.x, -maxHorizontalVelocity, maxHorizontalVelocity);
        // assign the altered velocity back to the Rigidbody2D
		GetComponent<Rigidbody2D>().velocity = tempVelocity;
	}
	
	void OnGUI () {
		// Each instance draws its speed label lower by its own number times debugGUISpace.
		GUILayout.Space(scriptNumber * debugGUISpace);
		GUILayout.Label(GetComponent<Rigidbody2D>().velocity.magnitude.ToString());
	}

}
