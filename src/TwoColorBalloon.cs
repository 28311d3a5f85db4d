/*
 * Pops a balloon only on the second Player hit, swapping its sprite to secBalloon after the first.
 */
using UnityEngine;

public class TwoColorBalloon : MonoBehaviour {

	public AudioClip popSound;
	public int hitCounter = 2;
	public Sprite secBalloon;
	private SpriteRenderer sRender;
	void Awake(){
	
		sRender = GetComponent <SpriteRenderer>();
	}
	
	
	private void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			// The parent body stays kinematic during contact and is released in OnCollisionExit2D.
			gameObject.transform.GetComponentInParent <Rigidbody2D>().isKinematic = true;
			if(SoundManager.instance.isSoundOn()){
				AudioSource.PlayClipAtPoint (popSound, transform.position);
			}
			hitCounter--;
			print ("hit counter - " + hitCounter);
			// With the default of 2, the first hit leaves 1 and changes the sprite; the second
			// leaves 0, destroys the balloon and notifies the parent EnemyFlap.
			if(hitCounter == 0){
				Destroy(gameObject);
				EnemyFlap getEnemy = gameObject.transform.GetComponentInParent (typeof(EnemyFlap))as EnemyFlap;
				getEnemy.balloonParent--;
				getEnemy.DeathEnemy();
			}
			else{
				changeBalloon();
			}
			
			
		}
		
		
	}
	private void OnCollisionExit2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			gameObject.transform.GetComponentInParent <Rigidbody2D>().isKinematic = false;
		}
	}
	public void changeBalloon(){
		sRender.sprite = secBalloon;
	}
}
