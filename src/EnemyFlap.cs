/*
 * Drives a balloon-carrying enemy. Each frame it drifts in a random direction that changes at
 * random intervals. It bounces off the top and bottom of the screen and off platforms, and wraps
 * around the left and right screen edges. The count of balloons still under its first child is
 * shared with EnemyBallon, which lowers balloonParent and calls DeathEnemy on each pop. When no
 * balloons remain, Update turns on gravity and removes the enemy.
 */
using UnityEngine;

public class EnemyFlap : MonoBehaviour {
	public static EnemyFlap instance;
	public GameObject deathParticle;
	[HideInInspector]
	public bool facingRight = true;
	public float maxX = 6.1f;
	public float minX = -6.1f;
	public float maxY = 4.2f;
	public float minY = -4.2f;
	public float moveSpeed = 2f;
	public int balloonParent;
	private float tChange;
	private float randomX;
	private float randomY;
	private Transform topcheck;
	private Transform sidecheck;
	private Transform BalloonParent;
	private bool IsTop;
	private bool isSide;



	
	/// <summary>
	/// Needs children named TopCheck and SideCheck, with the balloon holder as the first child;
	/// balloonParent starts at that holder's child count.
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
		// Bounds mirror the screen's top-right world corner and pull in 1 unit, e.g. a corner at
		// (7.1, 5.2) gives X -6.1..6.1 and Y -4.2..4.2.
		Vector3 topRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		maxX = topRight.x - 1f;
		minX = -topRight.x + 1f;
		maxY = topRight.y - 1f;
		minY = -topRight.y + 1f;

	}
	
	void Update(){

		if (hasBalloon()) {

						// Every 0.5 to 1.5 seconds a new velocity is drawn, each axis in -2..2;
						// between draws the same velocity is kept.
						if (Time.time >= tChange) {
								randomX = Random.Range (-2f, 2f);
								randomY = Random.Range (-2f, 2f);
								tChange = Time.time + Random.Range (0.5f, 1.5f);

						}
						transform.Translate (new Vector3 (randomX, randomY, 0) * moveSpeed * Time.deltaTime);

						// Flips only while still moving outward, so a body already heading back
						// past the edge is not flipped again.
						if ((transform.position.y >= maxY && randomY > 0) || (transform.position.y <= minY && randomY < 0)) {
								randomY = -randomY;
						}
						
						IsTop = Physics2D.Linecast (transform.position, topcheck.position, 1 << LayerMask.NameToLayer ("Platform"));
						if (IsTop) {
								randomY = -randomY;
						}

						// A platform hit toward SideCheck flips the sprite's facing only; randomX
						// keeps its sign.
						isSide = Physics2D.Linecast (transform.position, sidecheck.position, 1 << LayerMask.NameToLayer ("Platform"));
						if (isSide) {

								FlipEnamy ();
						} 
						// Wraps horizontally. Leaving the left edge moves it to 10 pixels inside
						// the right edge, and leaving the right edge moves it to 5 pixels inside
						// the left, at the same screen height.
						Vector3 enemyPos = Camera.main.WorldToScreenPoint (transform.position);
						if (enemyPos.x < 0) {
								Vector3 rightSide = new Vector3 (Screen.width - 10, enemyPos.y, enemyPos.z);
								Vector3 scrToWorld = Camera.main.ScreenToWorldPoint (rightSide);
								GetComponent<Rigidbody2D> ().MovePosition (scrToWorld);
						}
						if (enemyPos.x > Screen.width) {
								Vector3 leftSide = new Vector3 (5, enemyPos.y, enemyPos.z);
								Vector3 scrToWorld = Camera.main.ScreenToWorldPoint (leftSide);
								GetComponent<Rigidbody2D> ().MovePosition (scrToWorld);
						}


				} else {
						// With every balloon gone, the enemy falls and is removed after 2 seconds.
						GetComponent<Rigidbody2D>().gravityScale = 1;
						Destroy(gameObject,2);

				}
		

		
	}
	
	 void OnCollisionEnter2D(Collision2D coll){
		
		if(coll.gameObject.tag == "Platform")
		{
			ChangeEnemyDirection();
		}
		// Kinematic while the player touches it, so the player's push does not move it;
		// OnCollisionExit2D restores it.
		if (coll.gameObject.tag == "Player") {
			GetComponent<Rigidbody2D>().isKinematic = true;
		}
		
	}
	
	private void OnCollisionExit2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			GetComponent<Rigidbody2D>().isKinematic = false;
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
		// Vector3.Lerp clamps t to 1, so this lands exactly on the target point.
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



		print ("zombie balloon - " + balloonParent);
	// Death only at zero balloons: spawn the particle, destroy the enemy, lower LevelManager's
	// zombie count, then let UIManager check the remaining zombies.
	if(balloonParent == 0)
		{
			GetComponent<Rigidbody2D>().gravityScale = 1;
			DeathParticle();
			Destroy(gameObject);
			print("zombie death");
			LevelManager.instance.no_of_Zombie--;
			UIManager.instance.zombiesChecking();
		}
	}
	public void DeathParticle()
	{
		Instantiate (deathParticle, transform.position, Quaternion.identity);
	}
}
