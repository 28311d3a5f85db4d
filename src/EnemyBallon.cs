/*
 * Handles a balloon on an EnemyFlap enemy: a Player hit plays the pop clip when sound is on,
 * removes the balloon and updates the parent enemy.
 */
using UnityEngine;

public class EnemyBallon : MonoBehaviour {

	public AudioClip popSound;
	// Use this for initialization
	void Start () {
	
	}

	
	
	private void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			if(SoundManager.instance.isSoundOn()){
			AudioSource.PlayClipAtPoint (popSound, transform.position);
			}
			// Destroy only takes effect at the end of the frame, so the parent lookups below still
			// work.
			Destroy(gameObject);
			gameObject.transform.GetComponentInParent <Rigidbody2D>().isKinematic = true;
			EnemyFlap getEnemy = gameObject.transform.GetComponentInParent (typeof(EnemyFlap))as EnemyFlap;

			// The count must drop first, because DeathEnemy kills the enemy only at zero.
			getEnemy.balloonParent--;
			getEnemy.DeathEnemy();
			
		}

		      
	}
	private void OnCollisionExit2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			gameObject.transform.GetComponentInParent <Rigidbody2D>().isKinematic = false;
		}
	}
}
