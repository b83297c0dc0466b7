/*
 * Shows the result screen for a finished fixed race. On enable it fills in the elapsed time and
 * coin award, picks a medal by comparing the time with the limits, and requests an interstitial
 * ad. RunAgain restarts the race through the scene and UI managers, and BackToMainScene loads
 * scene 0.
 */
using UnityEngine;

public class MissionCompletePanel : MonoBehaviour 
{
	public GameObject winObj;
	public GameObject loseObj;
	
	public GameObject goldObj;
	public GameObject silverObj;
	public GameObject bronzeObj;
	
	public UILabel awardCoinLabel;
	public UILabel winTimeLabel;
	public UILabel loseTimeLabel;
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		loseTimeLabel.text = "" + TimeToString( TrackController.self.timeElapse );
		winTimeLabel.text = "" + TimeToString( TrackController.self.timeElapse );
		awardCoinLabel.text = "" + TrackController.self.WinCoin();
		
		// Limits are checked fastest first with <=, so a time equal to a limit earns that medal.
		// For example, with limits 60, 80 and 100, a time of 75 gives silver.
		if( TrackController.self.timeElapse <= TrackController.self.timeLimitGold )
		{
			winObj.SetActive( true );
			loseObj.SetActive( false );
			
			goldObj.SetActive( true );
			silverObj.SetActive( false );
			bronzeObj.SetActive( false );
		}
		else if( TrackController.self.timeElapse <= TrackController.self.timeLimitSilver )
		{
			winObj.SetActive( true );
			loseObj.SetActive( false );
			
			goldObj.SetActive( false );
			silverObj.SetActive( true );
			bronzeObj.SetActive( false );
		}
		else if( TrackController.self.timeElapse <= TrackController.self.timeLimitBronze )
		{
			winObj.SetActive( true );
			loseObj.SetActive( false );
			
			goldObj.SetActive( false );
			silverObj.SetActive( false );
			bronzeObj.SetActive( true );
		}
		else
		{
			// A time slower than the bronze limit shows the lose view, and the medal objects keep
			// their previous state.
			winObj.SetActive( false );
			loseObj.SetActive( true );
		}
		
		Adunion4Unity.Instance.showInterstitialAd("gamegift");
	}
	
	private void RunAgain()
	{
		FixedRaceSceneManager.self.RunAgain();
		
		// This panel is hidden before RaceUIManager runs the countdown, so it does not stay over
		// the race.
		gameObject.SetActive( false );
		RaceUIManager.self.RunAgain();
		
		RaceEnd.self.Restart();
	}

	private void BackToMainScene()
	{
		Application.LoadLevel(0);
	}
	
	string TimeToString( float seconds )
	{
		// An elapsed time of exactly 0 shows dashes instead of 00:00:00.
		if( seconds == 0.0f )
			return "--:--:--";
		
		return string.Format( "{0:D2}:{1:D2}:{2:D2}", (int)(seconds / 3600), (int)( ( seconds % 3600 ) / 60 ), (int)( seconds % 60 ) );
	}
}
