/*
 * Stores per-level values and saves the best star count under the key LevelName in PlayerPrefs.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	public static LevelManager instance;
	public string LevelName;
	public int no_of_Zombie;
	public int total_star;
	public int collectedStar;
	public int prevStars;
	public float maxTime = 120;

	void Start(){
		instance = this;
	}

	public void starCollected(){
		prevStars = PlayerPrefs.GetInt(LevelName,0);
		print ("prevStars " + prevStars + " collected star " + collectedStar);
		// Writes only on improvement, e.g. stored 2, collected 3 saves 3; collected 1 leaves 2.
		if(collectedStar > prevStars){
			PlayerPrefs.SetInt(LevelName,collectedStar);
			PlayerPrefs.Save();
		}
	}
}
