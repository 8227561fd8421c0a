/*
 * Builds the flat ground mesh and runs the main loop: each frame it moves the player in the
 * current direction, and it spawns a cat every 10 seconds and whenever one dies. It holds shared
 * state (catsKilled, gamePaused, playerStoped) that PlayerScript and TouchControls read and
 * change. Player and cat speeds grow with catsKilled as speed + catsKilled * speedMulti. Pausing
 * sets Time.timeScale to 0, which also freezes the spawn timer because it accumulates
 * Time.deltaTime. ExecuteInEditMode makes Start and Update run in the editor as well.
 */
using UnityEngine;
using System.Collections.Generic;
 
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
	public class TileMap : MonoBehaviour {
	
	public Texture2D terrainTiles;
	public class Node {
		public List<Node> neighbours;

		public Node() {
			neighbours = new List<Node>();
		}
	}
	public Node[,] graph;

	public GameObject player;
	/// <summary>
	/// Tile grid dimensions; tileSize_x and tileSize_z set each tile's world size, so the defaults
	/// give a 44 by 24 unit mesh.
	/// </summary>
	public int size_x = 44;
	public int size_z = 24;
	public float tileSize_x = 1f;
	public float tileSize_z = 1f;
	
	public float speed;
	public Enums.Direction dir;
	
	public UILabel debugLabel;
	
	public float timer;
	public Random rand; 
	
	public GameObject catPrefab;
	public List<GameObject> cats; 
	
	public int catsKilled;

	public bool killingcat;
	
	/// <summary>
	/// Speed added per kill; with speed 5, ten kills give 5 + 10 * 0.35 = 8.5.
	/// </summary>
	public float speedMulti;
	
	//some random sprite setups for the cats
	public RuntimeAnimatorController blackYellowController;
	public RuntimeAnimatorController blackGreenController;
	public RuntimeAnimatorController whiteController;
	public RuntimeAnimatorController redController;
	public RuntimeAnimatorController yellowStripedController;
	public RuntimeAnimatorController yellowController;
	public RuntimeAnimatorController greyController;
	public RuntimeAnimatorController greyStripedController;
	
	public bool gamePaused;
	
	public AudioSource audioSource;
	
	/// <summary>
	/// Set once by StopPlayer when the finish is reached; MovePlayer does nothing while it is true.
	/// </summary>
	public bool playerStoped;
	
	// Use this for initialization
	void Start () {
		
		playerStoped = false;
		audioSource = GetComponent<AudioSource>();
		debugLabel = GameObject.Find ("DebugLabel").GetComponent<UILabel>();
		cats = new List<GameObject>();
		BuildMesh ();
		GeneratePathFindingGraph();
		
		dir = Enums.Direction.East;
		
		speed = 5f;
		timer = 0;
		
		catsKilled = 0;
		
		killingcat = false;
		speedMulti = 0.35f;
		
		gamePaused = false;
		
		// Clears any cats already in the scene before the first spawn.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Cat");
		
		foreach (GameObject go in gos) {
			Destroy(go);
		}
		
		SpawnACat();
	}

	private void Update() {
		//MovePlayer Logic
		
		MovePlayer();
		
		timer = timer + Time.deltaTime;
		
		// The timer resets to 0 here only; spawns triggered by a kill do not reset it.
		if (timer > 10) {
			SpawnACat();
			timer = 0;
		}

	//Check mouse inputs

		if (Input.GetMouseButtonUp(0)) {
			Vector3 mousePos = Input.mousePosition;
			mousePos.z = -Camera.main.transform.position.z;
			mousePos = Camera.main.ScreenToWorldPoint (mousePos);
		}
		

	}
	
	public void StopPlayer() {
		playerStoped = true;
	}
	
	public void StopBackgroundMusic() {
		// Zero pitch silences the music; StartBackgroundMusic restores it with pitch 1.
		audio.pitch = 0f;
	}
	
	public void StartBackgroundMusic() {
		audio.pitch = 1f;
	}
	
	public void pauseGame() {
		gamePaused = true;
		// A time scale of 0 halts physics, deltaTime-based movement and WaitForSeconds coroutines
		// until unPauseGame sets it back to 1.
		Time.timeScale = 0f;
		audioSource.pitch = 0f;
	}
	
	public void unPauseGame() {
		gamePaused = false;
		Time.timeScale = 1f;
		audioSource.pitch = 1f;
	}
	
	public void SpawnACat() {
		Vector3 position = new Vector3 (Random.Range (-2f, -42f), Random.Range (-2f, -21f));
		GameObject go = (GameObject)Instantiate (catPrefab, position, Quaternion.identity);
		float speedVary = speed + catsKilled * speedMulti;
		// The integer draw gives 0 to 100 inclusive, in nine buckets: 0-32 white, 33-38 grey
		// striped (slower), 39-50 yellow, 51-62 grey, 63-73 red, 74-82 yellow striped, 83-90
		// black-yellow, 91-95 yellow striped (faster), 96-100 black-green (fastest). For example,
		// 40 picks yellow with speed between speedVary+3 and speedVary+7, which is 8 to 12 with no
		// kills.
		int randInt = Random.Range (0, 101);
		Cat cat = go.GetComponent<Cat>();
		if (randInt < 33) {
			cat.animator.runtimeAnimatorController = whiteController;
			cat.setSpeed(Random.Range (speedVary-1f, speedVary));	
		} else if (randInt < 39 && randInt > 32) {
			cat.animator.runtimeAnimatorController = greyStripedController;
			cat.setSpeed(Random.Range (speedVary-3f, speedVary-1f));	
		} else if (randInt < 51 && randInt > 38) {
			cat.animator.runtimeAnimatorController = yellowController;	
			cat.setSpeed(Random.Range (speedVary+3f, speedVary+7f));	
		} else if (randInt < 63 && randInt > 50) {
			cat.animator.runtimeAnimatorController = greyController;
			cat.setSpeed(Random.Range (speedVary+3f, speedVary+7f));	
		} else if (randInt < 74 && randInt > 62) {
			cat.animator.runtimeAnimatorController = redController;	
			cat.setSpeed(Random.Range (speedVary+3f, speedVary+7f));	
		} else if (randInt < 83 && randInt > 73) {
			cat.animator.runtimeAnimatorController = yellowStripedController;	
			cat.setSpeed(Random.Range (speedVary+5f, speedVary+10f));	
		} else if (randInt < 91 && randInt > 82) {
			cat.animator.runtimeAnimatorController = blackYellowController;
			cat.setSpeed(Random.Range (speedVary+7f, speedVary+12f));	
		} else if (randInt < 96 && randInt > 90) {
			cat.animator.runtimeAnimatorController = yellowStripedController;
			cat.setSpeed(Random.Range (speedVary+10f, speedVary+15f));	
		} else if (randInt > 95) {
			cat.animator.runtimeAnimatorController = blackGreenController;
			cat.setSpeed(Random.Range (speedVary+20f, speedVary+35f));	
		}
		// The cat's destination starts at its spawn point; setDest returns the cat so that setMap
		// can chain.
		cat.setDest (new Vector2(position.x, position.y)).setMap (this);
		cats.Add (go);
		
	}
	
	public void BuildMesh () {
		
		int textureSize = terrainTiles.height;
		int tileCount = terrainTiles.width / textureSize;
		int numTiles = size_x * size_z;
		int numTris = numTiles * 2;
		
		// The vertex grid is one larger than the tile grid on each axis: 45 x 25 = 1125 vertices
		// for 44 x 24 tiles.
		int vSizeX = size_x + 1;
		int vSizeZ = size_z + 1;
		int numVerts = vSizeX * vSizeZ;
		
		Vector3[] vertices = new Vector3 [ numVerts ];
		
		Vector3[] normals = new Vector3 [numVerts];
		
		Vector2[] uv = new Vector2 [numVerts];
		
		int[] triangles = new int [numTris * 3];
		
		for (int z = 0; z < vSizeZ; z++) {
			for (int x = 0; x < vSizeX; x++) {
				//all vertices normal face straigth up
				vertices[z*vSizeX+x] = new Vector3(x*tileSize_x,0,z*tileSize_z);
				normals[z*vSizeX+x] = Vector3.up;
				// With unit tile sizes, each coordinate's parity makes UVs flip between 0 and 1 on
				// adjacent vertices, so every tile shows the whole texture, mirrored on alternate
				// tiles. U comes from z and V from x.
				uv [z*vSizeX+x] = new Vector2((z*tileSize_z%2),(x*tileSize_x%2));
				
			}
		}
		
		for (int z = 0; z < size_z; z++) {
			for (int x = 0; x < size_x; x++) {
				
				// Each tile uses six indices (two triangles); tile x=1, z=0 starts at index 6.
				int t = ((z*size_x)+x)*6;
				
				//Bottom left from this tile using (size_x+1 or vSizeX) to find tiles north
				triangles[t+0] = (z*vSizeX)+x;
				

				triangles[t+1] = (z*vSizeX)+x + vSizeX;
				

				triangles [t+2] = (z*vSizeX)+x + vSizeX +1;

				
				triangles[t+3] = (z*vSizeX)+x;
				

				triangles [t+4] = (z*vSizeX)+x + vSizeX +1;

				
				//Bottom right
				
				triangles[t+5] = (z*vSizeX)+x+1;
			}
		}
		
		Mesh mesh = new Mesh ();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.normals = normals;
		mesh.uv = uv;
		
		MeshFilter mf = GetComponent<MeshFilter>();
		MeshRenderer mr = GetComponent<MeshRenderer>();
		MeshCollider mc = GetComponent<MeshCollider>();
		
		mf.mesh = mesh;
		
		
	}
	
	/// <summary>
	/// Keeps the movement direction and the player's sprite and emitter in step.
	/// </summary>
	public void ChangeDirection (Enums.Direction dir){
		this.dir = dir;
		player.GetComponent<PlayerScript>().setDirection(dir);
	}
	
	public void MovePlayer() {
		if (!playerStoped) {
			// Inside a cat the kill bonus is dropped: with speed 5 and ten kills the player
			// normally moves at 8.5, but at 4 while killingCat is set.
			float speedPlayer = speed + catsKilled * speedMulti;
			if (player.GetComponent<PlayerScript>().killingCat) {
				speedPlayer= speed * 0.8f;
			}
			Vector2 newPos;
			newPos = new Vector2(0f,speedPlayer);
			if (dir == Enums.Direction.North) {
				newPos = new Vector2(0f,speedPlayer);
			}
			if (dir == Enums.Direction.South) {
				newPos = new Vector2(0f,-speedPlayer);
			}
			if (dir == Enums.Direction.East) {
				newPos = new Vector2(speedPlayer,0f);
			}
			if (dir == Enums.Direction.West) {
				newPos = new Vector2(-speedPlayer,0f);
			}
			// Moving through the rigidbody keeps trigger contacts working; the distance per frame
			// is the speed times deltaTime.
			player.rigidbody2D.MovePosition(player.rigidbody2D.position + newPos * Time.deltaTime);
		}
	}
	
	private void GeneratePathFindingGraph() {
		
	}
}
