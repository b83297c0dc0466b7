/*
 * Copies the current coin total into a label every frame.
 */
using UnityEngine;

public class ChallengePanel : MonoBehaviour {
	public UILabel coinLabel;
	
	void Update() {
		coinLabel.text = "" + Data.Self.CurrentCoin;
	}
}
