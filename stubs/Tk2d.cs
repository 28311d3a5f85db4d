// Stand-in for the 2D Toolkit (tk2d) UI plugin's button and text mesh: not tk2d. Nothing is drawn;
// the host taps a button through Tap.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event Action OnClick;

	public void Tap() {
		if (OnClick != null) {
			OnClick();
		}
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}
