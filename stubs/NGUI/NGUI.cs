// Stand-in for NGUI 3, not NGUI's code: only the members the game's scripts call.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

// A disabled button takes no click: the host's click honours isEnabled.
public class UIImageButton : MonoBehaviour {
	public bool isEnabled = true;
}
