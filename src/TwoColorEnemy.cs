/*
 * Drives an enemy that drifts the same way as EnemyFlap: random velocities, bouncing off screen
 * bounds and platforms, and wrapping at the side edges. It moves whether or not balloons remain.
 * Its death is decided by balloonParent, which starts from its first child's child count and is
 * lowered in DeathEnemy according to hitCounter.
 */
using UnityEngine;

public class TwoColorEnemy : MonoBehaviour {
	public static TwoColorEnemy instance;
	public GameObject deathParticle;
	[HideInInspector]
	public bool facingRight = true;
	public float maxX = 6.1f;
	public float minX = -6.1f;
	public float maxY = 4.2f;
	public float minY = -4.2f;
	public float moveSpeed = 2f;
	public int balloonParent;
	public int hitCounter = 2;
	private float tChange;
	private float randomX;
	private float randomY;
	private Transform topcheck;
	private Transform sidecheck;
	private Transform BalloonParent;
	private bool IsTop;
	private bool isSide;	
	
	/// <summary>
	/// Needs children named TopCheck and SideCheck, with the balloon holder as the first child.
	/// </summary>
	private void Awake(){
		instance = this;
		topcheck = transform.Find ("TopCheck");
		sidecheck = transform.Find ("SideCheck");
		BalloonParent = transform.GetChild (0);
		balloonParent = BalloonParent.childCount;
	}
	// Use this for initialization
	void Start () {
		// A top-right world corner of (7.1, 5.2) gives bounds -6.1..6.1 and -4.2..4.2.
		Vector3 topRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		maxX = topRight.x - 1f;
		minX = -topRight.x + 1f;
		maxY = topRight.y - 1f;
		minY = -topRight.y + 1f;
		
	}
	
	void Update(){
		// Picks a new velocity, each axis in -2..2, every 0.5 to 1.5 seconds.
		if (Time.time >= tChange) {
						randomX = Random.Range (-2f, 2f);
						randomY = Random.Range (-2f, 2f);
						tChange = Time.time + Random.Range (0.5f, 1.5f);

				}
		transform.Translate (new Vector3 (randomX, randomY, 0) * moveSpeed * Time.deltaTime);
				
		// Reverses only when still moving outward past maxY or minY, so it cannot flip twice while
		// past the edge.
		if ((transform.position.y >= maxY && randomY > 0) || (transform.position.y <= minY && randomY < 0)) {
						randomY = -randomY;
				}
				
		// A Platform hit toward TopCheck reverses vertical motion; a SideCheck hit only flips the
		// sprite.
		IsTop = Physics2D.Linecast (transform.position, topcheck.position, 1 << LayerMask.NameToLayer ("Platform"));
		if (IsTop) {
						randomY = -randomY;
				}
				
		isSide = Physics2D.Linecast (transform.position, sidecheck.position, 1 << LayerMask.NameToLayer ("Platform"));
		if (isSide) {
						
						FlipEnamy ();
				} 
		// Crossing the left screen edge places it 10 pixels inside the right edge; crossing the
		// right places it 5 pixels inside the left.
		Vector3 enemyPos = Camera.main.WorldToScreenPoint (transform.position);
		if (enemyPos.x < 0) {
						Vector3 rightSide = new Vector3 (Screen.width - 10, enemyPos.y, enemyPos.z);
						Vector3 scrToWorld = Camera.main.ScreenToWorldPoint (rightSide);
						// Lerp clamps t of 10 to 1, so this snaps straight to the target.
						transform.position = Vector3.Lerp(transform.position,scrToWorld,10);
				}
		if (enemyPos.x > Screen.width) {
						Vector3 leftSide = new Vector3 (5, enemyPos.y, enemyPos.z);
						Vector3 scrToWorld = Camera.main.ScreenToWorldPoint (leftSide);
			transform.position = Vector3.Lerp(transform.position,scrToWorld,10);
				}
		
		
		
		
	}
	
	void OnCollisionEnter2D(Collision2D coll){
		
		// Touching a platform reverses both velocity components until the next random draw.
		if (coll.gameObject.tag == "Platform") {
						ChangeEnemyDirection ();
				}
		
	}
	private bool hasBalloon(){
		if (BalloonParent.childCount > 0) {
			return true;
		} else {
			return false;
		}
		
	}
	public void ChangeEnemyDirection(){
		
		
		randomX = -randomX;
		randomY = -randomY;
		
		
		
	}
	public void TeleportRight(Vector3 scrPos){
		Vector3 rightSide = new Vector3 (Screen.width - 10, scrPos.y, scrPos.z);
		Vector3 scrToWorld = Camera.main.ScreenToWorldPoint (rightSide);
		// t is clamped to 1, so this equals the target.
		transform.position = Vector3.Lerp (transform.position, scrToWorld, 1000);
		
		
	}
	public void TeleportLeft(Vector3 scrPos){
		Vector3 leftSide = new Vector3 (5, scrPos.y, scrPos.z);
		Vector3 scrToWorld = Camera.main.ScreenToWorldPoint (leftSide);
		transform.position = scrToWorld;
		
	}
	public void FlipEnamy(){
		
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		
		theScale.x *= -1;
		
		transform.localScale = theScale;
		
	}
	
	public void DeathEnemy(){


		// Reads this enemy's own hitCounter. At 1 it only logs; at 0 it removes one balloon from
		// the count.
		if (hitCounter == 1) {
				print("sprite change - " + hitCounter);
				
		}
		else if(hitCounter == 0){
			balloonParent--;
			print("balloon parent - " + balloonParent);
		}
		// At zero balloons the enemy spawns its particle, is destroyed, lowers LevelManager's
		// zombie count and asks UIManager to check the remaining zombies.
		if (balloonParent == 0) {
			DeathParticle ();
			Destroy (gameObject);
			print ("zombie death");
			LevelManager.instance.no_of_Zombie--;
			UIManager.instance.zombiesChecking ();
				}
	}
	public void DeathParticle()
	{
		Instantiate (deathParticle, transform.position, Quaternion.identity);
	}
}
