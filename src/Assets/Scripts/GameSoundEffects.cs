/*
 * Plays the engine start or stop clip once on this object's AudioSource and gives a clip's length;
 * any value but EngineStop maps to the start clip.
 */
using UnityEngine;

public class GameSoundEffects : MonoBehaviour {

	public AudioClip engineStart;
	public AudioClip engineStop;

	public void PlaySound (Enums.ButtonSounds sound) {
		audio.PlayOneShot(GetClip(sound));
	}

	public float GetSoundLength (Enums.ButtonSounds sound) {
		return GetClip(sound).length;
	}

	AudioClip GetClip (Enums.ButtonSounds sound) {
		if (sound == Enums.ButtonSounds.EngineStop) {
			return engineStop;
		}
		return engineStart;
	}
}
