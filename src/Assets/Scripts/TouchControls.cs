/*
 * Turns arrow keys and single-finger swipes into TileMap direction changes, and toggles pause with
 * Space. A swipe records its start at Began and is cancelled if the finger drifts past comfortZone
 * on both axes. At Ended it counts only if it took under maxSwipeTime, covered more than
 * minSwipeDist and the game is not paused; the larger axis of movement picks the direction.
 */
using UnityEngine;

public class TouchControls : MonoBehaviour {
	
	public TileMap map;
	public UILabel debugLabel;
	
	public float startTime;
	public Vector2 startPos;
	public bool couldBeSwipe;
	
	public float comfortZone; 
	/// <summary>
	/// minSwipeDist is not assigned here, so the Inspector value applies, or 0 if none is set.
	/// </summary>
	public float minSwipeDist;
	public float maxSwipeTime;
		
	// Use this for initialization
	void Start () {
		map = GetComponent<TileMap>();
		debugLabel = GameObject.Find ("DebugLabel").GetComponent<UILabel>();
		// Measured in screen pixels, the same units as touch.position.
		comfortZone = 120;
		maxSwipeTime = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.UpArrow)) {
			map.ChangeDirection(Enums.Direction.North);
		}
		if (Input.GetKeyUp(KeyCode.DownArrow)) {
			map.ChangeDirection(Enums.Direction.South);
		}
		if (Input.GetKeyUp(KeyCode.RightArrow)) {
			map.ChangeDirection(Enums.Direction.East);
		}
		if (Input.GetKeyUp(KeyCode.LeftArrow)) {
			map.ChangeDirection(Enums.Direction.West);
		}
		
		//pause game
		if (Input.GetKeyUp(KeyCode.Space)) {
			if (map.gamePaused) {
				map.unPauseGame();
			} else {
				map.pauseGame();
			}
		}

		// Handle native touch events
		if (Input.touchCount == 1){
			Touch touch = Input.GetTouch(0);
			switch (touch.phase) {
				case TouchPhase.Began:
					couldBeSwipe = true;
					startPos = touch.position;
					startTime = Time.time;
					break;
					
				case TouchPhase.Moved:
					// The swipe is cancelled only when the drift exceeds 120 pixels on both axes;
					// moving 200 right and 50 up still counts.
					if (Mathf.Abs(touch.position.y-startPos.y) > comfortZone) {
						if (Mathf.Abs(touch.position.x-startPos.x) > comfortZone)  {
							couldBeSwipe = false;
						}
					}
					break;
				case TouchPhase.Stationary: 
					break;
				case TouchPhase.Ended:
					float swipeTime = Time.time - startTime;
					float swipeDist = (touch.position - startPos).magnitude;
					if (couldBeSwipe && (swipeTime < maxSwipeTime) && (swipeDist > minSwipeDist) && !map.gamePaused) {
						// For example, a start at (100,100) and end at (300,150) give dx 200 > dy
						// 50, so the swipe is horizontal and East; equal offsets count as
						// vertical.
						bool horizontal = Mathf.Abs(touch.position.x-startPos.x) > Mathf.Abs(touch.position.y-startPos.y);
						if (horizontal) {
							if (touch.position.x > startPos.x) {
								map.ChangeDirection(Enums.Direction.East);
							} else {
								map.ChangeDirection(Enums.Direction.West);
							}
						} else {
							if (touch.position.y > startPos.y) {
								map.ChangeDirection(Enums.Direction.North);
							} else {
								map.ChangeDirection(Enums.Direction.South);
							}
						}
					}
					break;
			}
		}
	}
}
