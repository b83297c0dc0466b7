/*
 * Runs the end-of-run screen for endless races. Each frame it copies score, distance and coins
 * from MotorbikeSimu into labels and counts down a ten-second resurrect timer. While that timer is
 * non-negative the resurrect window shows, and after that the stats window replaces it. Resurrect
 * charges coins and then calls Resurrect on both the simulation and RaceUIManager. BackToMainScene
 * saves best score, best distance and total distance before it loads scene 0.
 */
using UnityEngine;

public class FailPanel : MonoBehaviour 
{
	public UILabel scoreLabel;
	public UILabel distanceLabel;
	public UILabel coinLabel;
	public UILabel resurrectCoinLabel;
	public GameObject resurrectWindow;
	public GameObject statsWindow;
	public UISlider resurrectSlide;
	
	/// <summary>
	/// Seconds left to accept a resurrect. It is reset to 10 on each enable and lowered in Update.
	/// </summary>
	private float resurrectTime;
	
	protected virtual void OnEnable()
	{
		resurrectTime = 10.0f;
	}
	
	protected virtual void Update()
	{
		scoreLabel.text = "" + Mathf.RoundToInt( MotorbikeSimu.self.m_Attribute.score );
		distanceLabel.text = "" + Mathf.RoundToInt( MotorbikeSimu.self.m_Attribute.distance );
		
		coinLabel.text  = "" + Mathf.RoundToInt( MotorbikeSimu.self.m_Attribute.coin );
		// The shown cost is resurrectCount times 10, so a count of 2 shows 20, and Resurrect
		// charges the same product.
		resurrectCoinLabel.text = "" + MotorbikeSimu.self.m_Attribute.resurrectCount * 10;
		
		resurrectTime -= Time.deltaTime;
		
		resurrectWindow.SetActive( resurrectTime >= 0.0f );
		statsWindow.SetActive( resurrectTime < 0.0f );
		
		// The slider drains from 1 to 0 over ten seconds, so 2.5 s left gives 0.25.
		resurrectSlide.sliderValue = resurrectTime / 10.0f;
	}
	
	protected virtual void BackToMainScene()
	{
		// Records are stored as ints, so a fractional score is truncated when saved.
		if( Data.Self.MaxScore < MotorbikeSimu.self.m_Attribute.score )
		{
			Data.Self.MaxScore = (int)MotorbikeSimu.self.m_Attribute.score;
		}
		
		if( Data.Self.MaxDistance < MotorbikeSimu.self.m_Attribute.distance )
		{
			Data.Self.MaxDistance = (int)MotorbikeSimu.self.m_Attribute.distance;
		}
		
		// This adds to the total on every call, so distance accumulates across runs.
		Data.Self.TotalDistance += (int)MotorbikeSimu.self.m_Attribute.distance;
		
		UnityEngine.Application.LoadLevel(0);
	}
	
	private void Resurrect()
	{
		// With too few coins the more-money dialog opens, and neither the coins nor the counter
		// change.
		if( Data.Self.CurrentCoin < MotorbikeSimu.self.m_Attribute.resurrectCount * 10 )
		{
			MoreMoneyPanel.self.ShowDialog();
			return;
		}
		
		Data.Self.CurrentCoin -= MotorbikeSimu.self.m_Attribute.resurrectCount * 10;
		
		// Raising the count after charging makes the next resurrect cost ten more coins.
		MotorbikeSimu.self.m_Attribute.resurrectCount++;
		
		MotorbikeSimu.self.Resurrect();
		
		RaceUIManager.self.Resurrect();
	}
}
