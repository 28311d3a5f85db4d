/*
 * Drives the hero with physics. Each fixed step reads the on-screen pad or the horizontal axis to
 * push left or right, caps horizontal speed, applies a queued or space-key flap, and wraps the
 * hero to the opposite screen edge. Balloons report pops through PlayerBalloon. When the count
 * reaches zero, or a fireball is touched, CallGameOver destroys the hero once, spawns the death
 * effect and tells UIManager the game is over.
 */
using UnityEngine;

public class MoveLeftAndRightPhysics : MonoBehaviour
{
    public VPad joyStick;
    public float force = 1;
    public float maxSpeed = 10;
    public float flapForce = 5;
    public ForceMode2D forceMode = ForceMode2D.Impulse;
    public float moveForce = 365f; // Amount of force added to move the player left and right.
    public bool IsGrounded;
    public GameObject deathParticle;

    private bool flap;
    private Transform balloonParent,firstBalloon;
    private Animator anim;
    private Transform groundCheck;
    /// <summary>
    /// Balloons left. Starts at the holder's child count and drops by one per pop.
    /// </summary>
    private int balloon;
    private bool facingRight = true;
    private bool Moving =true;
    private bool gameOver;
    void Start()
    {

        // The child named groundCheck marks the point Update linecasts to for the grounded test.
        groundCheck = transform.Find("groundCheck");

        // The first child holds the balloons, so its child count at start is the starting balloon
        // count.
        balloonParent = transform.GetChild(0);
        firstBalloon = balloonParent.transform.GetChild(0);
        balloon = balloonParent.childCount;

        anim = GetComponent<Animator>();
        // The pad is found by the joystick tag and reset before its first read in FixedUpdate.
        GameObject joyStickgameObj = GameObject.FindGameObjectWithTag("joystick");
        joyStick = joyStickgameObj.GetComponent<VPad>();//find joystick script 

        joyStick.Reset();
    }

    void Update() {

        // Only the Platform layer counts. The mask shifts 1 by the layer index, so layer 8 would
        // give 256.
        IsGrounded= Physics2D.Linecast(transform.position, groundCheck.position,1 << LayerMask.NameToLayer ("Platform")); 
    }
    // FixedUpdate is called right before physics are simulated
    void FixedUpdate()
    {
        if (Moving == true)
        {
            // Left is checked first, so if both directions are held at once, left wins.
            if (joyStick.GetLeft() || Input.GetAxis("Horizontal") < 0)
            {
                // The push is 1.5 times force per step in the default continuous mode, so force 1
                // gives 1.5.
                GetComponent<Rigidbody2D>().AddForce(Vector2.right * -force * 1.5f);
                anim.SetInteger("GoLeft",1);
                anim.SetInteger("GoRight", 0);
            }
            else if (joyStick.GetRight() || Input.GetAxis("Horizontal") > 0)
            {
                GetComponent<Rigidbody2D>().AddForce(Vector2.right * force * 1.5f);
                anim.SetInteger("GoRight", 1);
                anim.SetInteger("GoLeft", 0);

            }
            else
            {
                anim.SetInteger("GoLeft", 0);
                anim.SetInteger("GoRight", 0);
            }

            // Keeps the sign and caps the magnitude: with maxSpeed 10, an x velocity of -12
            // becomes -10, and y is kept.
            if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > maxSpeed)
                GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x) * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);

            // A queued flap is used once, but holding space applies an impulse on every physics
            // step.
            if (flap == true || Input.GetKey("space"))
            {
                anim.SetTrigger("Jump");
                GetComponent<Rigidbody2D>().AddForce(Vector2.up * (flapForce), ForceMode2D.Impulse);
                flap = false;
            }
            // The screen-space x tells whether the hero has left the view: below 0 is past the
            // left edge, above Screen.width is past the right.
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            if (pos.x < 0)
            {
                // The hero reappears 10 pixels inside the right edge at the same height.
                Vector3 v3Pos = new Vector3(Screen.width - 10, pos.y, pos.z);
                Vector3 wPos = Camera.main.ScreenToWorldPoint(v3Pos);
                // Lerp clamps t to 1, so once Time.time passes 0.2 seconds this is a jump straight
                // to wPos. For example, at 3 seconds t would be 15.
                transform.position = Vector3.Lerp(transform.position, wPos, 5 * Time.time);
            }


            if (pos.x > Screen.width)
            {
                // The hero reappears 5 pixels inside the left edge.
                Vector3 v3Pos = new Vector3(5, pos.y, pos.z);
                Vector3 wPos = Camera.main.ScreenToWorldPoint(v3Pos);
                transform.position = Vector3.Lerp(transform.position, wPos, 5 * Time.time);
            }


        }
        else{
    }
}

void OnTriggerEnter2D(Collider2D col)
{
    if (col.gameObject.tag == "Fireball")
    {
        CallGameOver();
    }
}

 public void TeleportRight(Vector3 scrPos)
    {
        Vector3 v3Pos = new Vector3(Screen.width - 10, scrPos.y, scrPos.z);
        Vector3 wPos = Camera.main.ScreenToWorldPoint(v3Pos);
        // A t of 1000 clamps to 1, so this sets the position to wPos outright.
        transform.position = Vector3.Lerp(transform.position, wPos, 1000);
    }

    public void TeleportLeft(Vector3 scrPos)
    {
        Vector3 v3Pos = new Vector3(5, scrPos.y, scrPos.z);
        Vector3 wPos = Camera.main.ScreenToWorldPoint(v3Pos);
        transform.position = wPos;
    }

    /// <summary>
    /// Only stores the request, which FixedUpdate consumes while Moving is true.
    /// </summary>
    public void FlapPlayer()
    {
        flap = true;
    }

    bool hasChild()
    {
        if (firstBalloon.childCount > 0)
        {
            return true;
        }

        return false;

    }
    private void Flip()
    {
        // Switch the way the player is labelled as facing.
        facingRight = !facingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
    
    public void PlayerBalloon ()
    {
      
        // With three balloons, the third pop brings the count to zero, stops movement and ends the
        // game.
        balloon--;
        if (balloon == 0)
        {
            Moving = false;
            CallGameOver();
        }
    }
    public void CallGameOver()
    {
        // The hero and its balloons can all meet the fireball in one frame; only the first call counts.
        if (gameOver)
        {
            return;
        }
        gameOver = true;
        // Destroy is deferred to the end of the frame, so DeathParticle can still read this
        // transform's position.
        Destroy(gameObject);
        DeathParticle();
        UIManager.instance.GameOver();
    }
    public void DeathParticle()
    {

        // Spawns the effect at the hero's last position with no rotation.
        Instantiate(deathParticle, transform.position, Quaternion.identity);
    }
}
