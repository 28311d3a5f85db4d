/*
 * When the player touches the star, it plays the collect sound if sound is on, removes the star,
 * and raises both the global and the level star counters.
 */
using UnityEngine;

public class CollectStar : MonoBehaviour
{

    public AudioClip collect;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if(SoundManager.instance.isSoundOn())
            {
                AudioSource.PlayClipAtPoint(collect, transform.position);
            }
            Destroy(gameObject);
            Global.startCounter++;
            LevelManager.instance.collectedStar++;
			
        }
    }
}
