/*
 * Main-menu start button. It fills the name label from the saved "playerName" and keeps the button
 * enabled only while the trimmed name has at least two characters. On click it saves the name,
 * plays the engine-start sound and loads "GameScene" when the sound ends.
 */
using UnityEngine;

public class StartBtnScript : MonoBehaviour {

	public UIImageButton btn;
	public GameSoundEffects gameSoundEffects;
	
	// Use this for initialization
	void Awake () {
		
		btn = GetComponent<UIImageButton>();
		gameSoundEffects = GameObject.Find("SoundObject").GetComponent<GameSoundEffects>();
		btn.isEnabled = false;
		GameObject.Find("LabelName").GetComponent<UILabel>().text = PlayerPrefs. GetString("playerName", string.Empty);
	}
	
	void Update () {
		string name = GameObject.Find("LabelName").GetComponent<UILabel>().text.TrimEnd().TrimStart();
		Debug.Log (name);
		// For example, "A " trims to "A" (length 1) and stays disabled, while "Al" enables the
		// button.
		if (name.Length > 1) {
			btn.isEnabled = true;
		} else {
			btn.isEnabled = false;
		}
	}
	
	void OnClick () {
		string label = GameObject.Find("LabelName").GetComponent<UILabel>().text;
		// The saved text is the label as typed, without trimming.
		PlayerPrefs.SetString("playerName",label);
		gameSoundEffects.PlaySound (Enums.ButtonSounds.EngineStart);
		Invoke ("ChangeLevel", gameSoundEffects.GetSoundLength(Enums.ButtonSounds.EngineStart));
	}

	void ChangeLevel() {
		Application.LoadLevel("GameScene");
	}
}
