/*
 * Groups two lists of Score entries: the player's scores and the best scores.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoresModel {

	public List<Score> playerScores { get; set; }
	public List<Score> bestScores { get; set; }
	
}
