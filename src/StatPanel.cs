/*
 * Fills the lifetime stat labels from Data on every enable: best score, best distance, total
 * distance and cars destroyed.
 */
using UnityEngine;

public class StatPanel : MonoBehaviour 
{
	public UILabel maxScoreLabel;
	public UILabel maxDistanceLabel;
	public UILabel totalDistanceLabel;
	public UILabel destroyCarLabel;
	
	void OnEnable()
	{
		maxScoreLabel.text = "" + Data.Self.MaxScore;
		maxDistanceLabel.text = "" + Data.Self.MaxDistance;
		totalDistanceLabel.text = "" + Data.Self.TotalDistance;
		destroyCarLabel.text = "" + Data.Self.DestroyCar;
	}
}
