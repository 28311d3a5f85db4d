/*
 * Moves the object back and forth between pos1 and pos2 over time, and keeps a static counter that
 * other scripts increment.
 */
using UnityEngine;

public class FireBall : MonoBehaviour
{
    public Vector3 pos1 = new Vector3(-4, 0, 0);
    public Vector3 pos2 = new Vector3(4, 0, 0);
    public float speed = 1f;


    void Start ()
    {

    }


    void Update ()
    {
        // PingPong climbs from 0 to 1 and back, so with speed 1 each one-way trip takes one
        // second.
        transform.position = Vector3.Lerp(pos1, pos2, Mathf.PingPong(Time.time * speed, 1f));

    }
}
public class Global : MonoBehaviour
{
    public static int startCounter = 0;
}
