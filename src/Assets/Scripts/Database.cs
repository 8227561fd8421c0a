/*
 * Holds one public field, a count of cats killed.
 */
using UnityEngine;

public class Database : MonoBehaviour {

	public int catsKilled;
}
