/*
 * Drives the player's sprite and its particle emitter, and reacts to trigger contacts. Touching a
 * "Cat" collider kills the cat, switches the emitter to blood and raises the kill count kept on
 * the TileMap. Touching a "Finish" collider stops movement, plays the engine-stop sound, stores
 * the count in Database and PlayerPrefs "BestScore", and loads the "Died" scene when that sound
 * ends. Leaving a cat restores grass particles, then destroys the cat two seconds later and spawns
 * a replacement. TileMap reads killingCat to slow the player while inside a cat.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {
	public Sprite up;
	public Sprite right;
	public Sprite down;
	public Sprite left;
	
	public SpriteRenderer renderer;
	public GameObject catSpitter;
	public TileMap map;
	public float prevSpeed;
	/// <summary>
	/// True from entering a cat trigger until leaving it; TileMap.MovePlayer drops the player to
	/// 80% of base speed while it is set.
	/// </summary>
	public bool killingCat;
	
	private ParticleSystem ps;
	
	public Material grassMaterial;
	public Material bloodMaterial;
	
	public Sprite blood;
	
	// Use this for initialization
	void Awake () {
		renderer = GetComponent<SpriteRenderer>();
		// A child named "CatSpitter" must exist; Transform.Find returns null otherwise and reading
		// .gameObject throws.
		catSpitter = transform.Find("CatSpitter").gameObject;
		ps = catSpitter.GetComponent<ParticleSystem>();
	}


	/// <summary>
	/// Each facing swaps the sprite and gives the emitter child a fixed local offset and rotation
	/// so the particles follow the new facing. A value matching none of the four checks leaves
	/// sprite and emitter unchanged.
	/// </summary>
	public void setDirection(Enums.Direction dir) {
		if (dir == Enums.Direction.North) {
			renderer.sprite = up;
			catSpitter.transform.localPosition = new Vector3 (0.4349279f,-0.209569f,-2f);
			catSpitter.transform.localRotation = Quaternion.Euler(51.18984f,90f,90f);
		} 
		if (dir == Enums.Direction.South) {
			renderer.sprite = down;
			catSpitter.transform.localPosition = new Vector3 (-0.4349279f,0.209569f,-2f);
			catSpitter.transform.localRotation = Quaternion.Euler(-51.18984f,270f,270f);
		} 
		if (dir == Enums.Direction.East) {
			renderer.sprite = right;
			catSpitter.transform.localPosition = new Vector3 (-0.2315235f,-0.4630218f,-2f);
			catSpitter.transform.localRotation = Quaternion.Euler(415.2511f,270f,270f);
		} 
		if (dir == Enums.Direction.West) {
			renderer.sprite = left;
			catSpitter.transform.localPosition = new Vector3 (0f,0f,1f);
			catSpitter.transform.localRotation = Quaternion.Euler(-51.18984f,90f,90f);
		} 
	}
	
	void OnTriggerEnter2D (Collider2D trigger) {
		
		Debug.Log ("Collision Enter");
		if (trigger.gameObject.tag =="Cat") {
			killingCat = true;
			Cat cat = trigger.gameObject.GetComponent<Cat>();
			cat.KillCat(transform.position);
			// The blood settings stay until OnTriggerExit2D switches back to grass.
			setBloodEmitter();
			
			// catsKilled also feeds the speed formulas in MovePlayer and SpawnACat, so each kill
			// speeds up both the player and cats spawned later.
			map.catsKilled++;
			map.debugLabel.text = "Cats "+map.catsKilled;
		}
		
		if (trigger.gameObject.tag =="Finish") {
			map.StopPlayer ();
			
			GameSoundEffects gameSoundEffects = GameObject.Find("SoundObject").GetComponent<GameSoundEffects>();
			gameSoundEffects.PlaySound (Enums.ButtonSounds.EngineStop);
			
			Database db = GameObject.Find("Database").GetComponent<Database>();
			db.catsKilled = map.catsKilled;
			
			// With no saved key the best score reads as 0, so any positive count is stored on the
			// first finish.
			int highscore = PlayerPrefs.GetInt("BestScore", 0);
			
			if (map.catsKilled > highscore) {
				PlayerPrefs.SetInt("BestScore", map.catsKilled);
			}
			
			// The emitter stops 0.8 seconds before the engine-stop sound ends, and the scene
			// changes at the sound's full length.
			Invoke("StopEmitter", gameSoundEffects.GetSoundLength (Enums.ButtonSounds.EngineStop) - 0.8f);
			Invoke ("ChangeLevel", gameSoundEffects.GetSoundLength(Enums.ButtonSounds.EngineStop));
			map.StopBackgroundMusic ();
		}
	}
	
	void StopEmitter() {
		ps.Stop ();
	}
	
	void ChangeLevel() {
		Application.LoadLevel("Died");
	}
	
	void OnTriggerExit2D (Collider2D trigger) {
		Debug.Log ("Collision Exit");
		if (trigger.gameObject.tag =="Cat") {
			// Retagging stops the same cat from counting again if the player re-enters it during
			// the two-second wait, since OnTriggerEnter2D only reacts to the "Cat" tag.
			trigger.gameObject.tag ="Untagged";
			setGrassEmitter();
			killingCat = false;
			StartCoroutine(KillOnAnimationEnd(trigger.gameObject));
		}
	}
	
	/// <summary>
	/// Keeps the dead cat in the scene for two seconds, then removes it and spawns a replacement so
	/// the number of cats stays level.
	/// </summary>
	IEnumerator KillOnAnimationEnd (GameObject obj)	{
   		yield return new WaitForSeconds(2f);
		Destroy (obj);
		map.SpawnACat ();
	}
	
	/// <summary>
	/// Blood allows 50 particles at 25 per second; grass allows 30 at 20 per second.
	/// </summary>
	public void setBloodEmitter() {
		ps.maxParticles = 50; 
		ps.emissionRate = 25;
		ps.renderer.material = bloodMaterial;
	}
	
	public void setGrassEmitter() {
		ps.maxParticles = 30; 
		ps.emissionRate = 20;
		ps.renderer.material = grassMaterial;		
	}

}
