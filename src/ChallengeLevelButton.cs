/*
 * Holds a challenge level number for a button; it has no behaviour of its own.
 */
using UnityEngine;

public class ChallengeLevelButton : MonoBehaviour {
	public int level;
}
