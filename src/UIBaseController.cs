using UnityEngine;

/// <summary>
/// Base of the UI controllers such as UICoreButton.
/// </summary>
public class UIBaseController : MonoBehaviour {
}
