/*
 * Level-select button. A tk2dUIItem click raises UIDelegate's static level-button event with
 * loadLevelIndex. Earned stars are read from PlayerPrefs under "Level" plus that index.
 */
using UnityEngine;
using System;

/// <summary>
/// UICoreButton is to use for button.
/// </summary>
public class UICoreButton : UIBaseController {
	#region member variables
	public int loadLevelIndex;

	private tk2dUIItem button;	
	private UIDelegate uiDelegate;
	private GameObject lockSprite;
	private string levelname;
	private int levelStars;

	#endregion
	#region Events
	public static event Action<int> OnLevelButtonClick;
	#endregion
	#region Methods
	// Use this for initialization
	void Awake() {
		uiDelegate = new UIDelegate();
		button = GetComponent<tk2dUIItem>();
		// A lock sprite exists only when there is more than one child, and it is the first child.
		if(transform.childCount >1){
			lockSprite = transform.GetChild(0).gameObject;
		}
		// Built in Awake, so loadLevelIndex must already be set in the Inspector.
		levelname = "Level"+loadLevelIndex;
		if(lockSprite){
			lockSprite.SetActive (false);
			levelStars = PlayerPrefs.GetInt(levelname,0);
			lockSprite.SetActive (true);
		}

	}

	private void OnEnable() {
		// Subscribing here and unsubscribing in OnDisable keeps one handler per enabled button.
		button.OnClick += OnButtonClick;
	}

	private void OnDisable() {
		button.OnClick -= OnButtonClick;
	}

	private void OnButtonClick() {
		uiDelegate.RaiseOnLevelButtonClickEvent(loadLevelIndex);
	}

	/// <summary>
	/// Toggles the lock.
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	public void ToggleLock(bool state){
		if(lockSprite){
			lockSprite.SetActive (state);
		}
		levelStars = PlayerPrefs.GetInt(levelname,0);
	}

	private void displayStars(){
		// Shows the children Star1..Star3 up to levelStars, e.g. 2 shows Star1 and Star2 and hides
		// Star3.
		for(int i=1;i<=3;i++){
			string star = "Star"+i;
			if(i<=levelStars){
				transform.Find(star).GetComponent<Renderer>().enabled = true;
			}
			else{
				transform.Find(star).GetComponent<Renderer>().enabled = false;
			}
		}
	}

	public void setStarsForLevel(int stars_){

		// Saves only a value below 4 that beats the current one, e.g. 1 then 3 saves 3; 4 is
		// ignored.
		if(stars_<4 && stars_>levelStars){
			levelStars = stars_;
			PlayerPrefs.SetInt(levelname,stars_);
		}
	}
	#endregion
}
