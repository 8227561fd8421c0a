/*
 * Data holder for one score entry; it derives from MonoBehaviour but has no behaviour of its own.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	public string scoreID { get; set; }
	public string game  { get; set; }
	public int scoreValue  { get; set; }
	public string name  { get; set; }
	public string datePosted  { get; set; }
	public string phoneID  { get; set; }
}
