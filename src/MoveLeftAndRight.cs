using UnityEngine;

public class MoveLeftAndRight : MonoBehaviour
{
	public string axis = "Horizontal";
	public float speed = 1;
	
	void Start()
	{
		
	}
	
	void Update()
	{
        // Logs the axis value every frame.
        print (Input.GetAxis(axis));
        // translate this transform left or right based on the current input and the current speed
        // Input.GetAxis returns a number from -1 to 1 based on the direction on the axis that has been specified. In this case, it's the horizontal axis
		transform.position += Vector3.right * speed * Input.GetAxis(axis) * Time.deltaTime;
	}
}
