/*
 * Plays the menu and game music through one AudioSource. It keeps the on/off choice in PlayerPrefs
 * under "SoundState", and shows whichever on/off button matches that choice.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager instance;
	public GameObject soundOff;
	public GameObject soundOn;
	public AudioClip mainMenuRef;
	public AudioClip gamplayRef;
	public AudioClip levelSelectionRef;
	public AudioClip levelCompleteRef;
	public AudioClip gameOverRef;
	public AudioClip pauseRef;
	public AudioClip instructionRef;
	public GameObject soundOnBtn;
	public GameObject soundOffBtn;
	private AudioSource source;
	
	// Use this for initialization
	private void Awake(){
		instance = this;
		source = GetComponent<AudioSource>();

	}
	void Start () {

		if (isSoundOn ()) {
						//sound is on
						soundOnBtn.SetActive (true);
						soundOffBtn.SetActive (false);
						
				} else {
			soundOffBtn.SetActive (true);
			soundOnBtn.SetActive (false);
		}
		MainMenuPlaySound ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void SoundOnOff(){
		
		// A stored 0 (or no key, which reads as 0) means on, so toggling writes 1 and stops the
		// music; any other value switches back to on and resumes the current clip.
		if (PlayerPrefs.GetInt ("SoundState") == 0) {
						//sound is on
						PlayerPrefs.SetInt ("SoundState", 1);
						source.Stop();
						soundOffBtn.SetActive (true);
						soundOnBtn.SetActive (false);						

				} else {
						//sound is off
						PlayerPrefs.SetInt ("SoundState", 0);
						source.Play();
						soundOnBtn.SetActive (true);
						soundOffBtn.SetActive (false);
				}
		
		
	}
	
	public bool isSoundOn(){
		// Only the value 1 counts as off.
		if (PlayerPrefs.GetInt ("SoundState") == 1) {
						return false; //sound is off
				} else {
						return true;
				}
	}

	public void MainMenuPlaySound(){
		// The clip is set even when sound is off, so a later toggle to on resumes the menu music;
		// the other methods change the clip only while sound is on.
		source.clip = mainMenuRef;
		if(isSoundOn()){
		source.Play();
		source.loop = true;
		}
	}
	public void LevelSelectionSound(){
		if(isSoundOn()){
		source.clip = levelSelectionRef;
		source.Play();
		source.loop = true;
		}
	}
	public void GamePlaySound(){
		if(isSoundOn()){
			source.clip = gamplayRef;
			source.Play();
			source.loop = true;
		}
	}
	public void LevelCompleteSound(){
		if(isSoundOn()){
			source.clip = levelCompleteRef;
			source.Play();
			// Level complete and game over play once instead of looping.
			source.loop = false;
		}
	}
	public void GameOverSound(){
		if(isSoundOn()){
			source.clip = gameOverRef;
			source.Play();
			source.loop = false;
		}
	}
}
