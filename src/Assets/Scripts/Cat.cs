/*
 * Walks a cat in a straight line toward its destination at its set speed each frame, picks a new
 * random lawn point on arrival, and freezes it where KillCat puts it.
 */
using UnityEngine;

public class Cat : MonoBehaviour {

	public Animator animator;

	private float speed;
	private Vector2 dest;
	private TileMap map;
	private bool dead;

	void Awake () {
		animator = GetComponent<Animator>();
	}

	void Update () {
		if (dead) {
			return;
		}
		Vector2 pos = transform.position;
		Vector2 way = dest - pos;
		float step = speed * Time.deltaTime;
		// Snapping to dest once it is within one step keeps the cat from overshooting; at speed 2
		// and 0.02 s frames a step is 0.04 units.
		if (way.magnitude <= step) {
			transform.position = dest;
			//the same area of the lawn where TileMap spawns cats
			dest = new Vector2 (Random.Range (-2f, -42f), Random.Range (-2f, -21f));
		} else {
			transform.position = pos + way * (step / way.magnitude);
		}
	}

	public void setSpeed (float speed) {
		this.speed = speed;
	}

	public Cat setDest (Vector2 dest) {
		this.dest = dest;
		return this;
	}

	public void setMap (TileMap map) {
		this.map = map;
	}

	public void KillCat (Vector3 position) {
		dead = true;
		transform.position = position;
	}
}
