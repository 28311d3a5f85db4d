/*
 * Carries level complete, level fail and level-button events. They are static, so raising through
 * any UIDelegate instance reaches the same subscribers.
 */
using UnityEngine;

public class UIDelegate {
	// UI public controller events
	public delegate void OnLevelComplete();
	public delegate void OnLevelFail();
	public delegate void OnStageButtonClick(int stageIndex);
	public delegate void OnLevelButtonClick(int levelIndex);

	
	public static event OnLevelComplete onLevelComplete;
	public static event OnLevelFail onLevelFail;
	public static event OnLevelButtonClick onLevelButtonClick;
		
	
	public void RaiseOnLevelButtonClickEvent(int levelIndex) {	
		// With no subscribers the event is null, so each raiser checks before invoking and
		// otherwise does nothing.
		if(onLevelButtonClick != null) {
			onLevelButtonClick(levelIndex);
		}
	}
	
	public void RaiseOnLevelComplete() {
		Debug.Log("OnLevelComplete");
		if (onLevelComplete != null) {
			Debug.Log("inside if");
			onLevelComplete();
		}
	}
	
	public void RaiseOnLevelFail() {
		Debug.Log("OnLevelFail");
		if (onLevelFail != null) {
			Debug.Log("inside if of fail");
			onLevelFail();
		}
	}

	
}
