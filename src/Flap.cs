/*
 * Lets a button queue a flap that the next physics step turns into an upward impulse, but only
 * while the balloon holder still has children. The animator's Jump flag follows the request.
 */
using UnityEngine;

public class Flap : MonoBehaviour {
	public Animator animator;

  	private bool    flap;
    private Transform balloonParent;

	public float  flapForce = 5;
    public ForceMode2D forceMode = ForceMode2D.Impulse;


	// Use this for initialization
	void Start () {
    // The first child is taken as the balloon holder, and its child count decides whether flapping
    // works.
    balloonParent = this.transform.GetChild(0);
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
    {
    }

    void FixedUpdate()
    {

        if (hasChild())
        {
            // Jump is true for the one step that applies the impulse and false on the next. A
            // request made with no balloons stays queued.
            if (flap)
            {
                animator.SetBool("Jump", flap);
                GetComponent<Rigidbody2D>().AddForce(Vector2.up * flapForce, ForceMode2D.Impulse);
                flap = false;
            }
            else
            {
                animator.SetBool("Jump", flap);
            }
        }
        else
        {
        }
    }

    public void FlapPlayer()
    {
        flap = true;
    }

    bool hasChild()
    {
        if (balloonParent.childCount > 0)
        {
            return true;
        }
        
        return false;

    }
}
