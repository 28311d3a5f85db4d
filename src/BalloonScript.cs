/*
 * Pops this balloon when an Enemy hits it, playing the pop sound if sound is on and telling the
 * parent mover, while touching a Fireball ends the game.
 */
using UnityEngine;

public class BalloonScript : MonoBehaviour {
	public AudioClip popSound;
	void OnCollisionEnter2D(Collision2D coll)
		{
           
            if (coll.gameObject.tag == "Enemy")
			{
                if(SoundManager.instance.isSoundOn())
                {
                    AudioSource.PlayClipAtPoint(popSound, transform.position);
                }
              
                Destroy(gameObject);
				// Destroy takes effect after the frame, so the parent lookup here still succeeds.
				transform.GetComponentInParent<MoveLeftAndRightPhysics>().PlayerBalloon();
			}
		}

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Fireball")
        {
            transform.GetComponentInParent<MoveLeftAndRightPhysics>().CallGameOver();
        }
    }
}
