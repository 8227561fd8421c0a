/*
 * Restart button: on click it plays the engine-start sound and loads "GameScene" once that sound
 * has finished. The sound component is looked up by the object name "SoundObject" in Awake.
 */
using UnityEngine;

public class RestartScript : MonoBehaviour {
	
	public GameSoundEffects gameSoundEffects;
	// Use this for initialization
	void Awake () {
		
		gameSoundEffects = GameObject.Find("SoundObject").GetComponent<GameSoundEffects>();
	}
	
	void OnClick () {
		gameSoundEffects.PlaySound (Enums.ButtonSounds.EngineStart);
		Invoke ("MainGame", gameSoundEffects.GetSoundLength(Enums.ButtonSounds.EngineStart));
	}

	void MainGame() {
		Application.LoadLevel("GameScene");
	}
}
