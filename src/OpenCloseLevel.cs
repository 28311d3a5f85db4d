using UnityEngine;

public class OpenCloseLevel : MonoBehaviour {

	public GameObject HomeA;
	public GameObject SubLevelA;
	public GameObject HomeB;
	public GameObject SubLevelB;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Leaves home panel A for its sub-level panel.
	/// </summary>
	public void HideHomeA(){
		HomeA.SetActive (false);
		SubLevelA.SetActive (true);
	}
}
