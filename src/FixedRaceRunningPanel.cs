/*
 * Shows the HUD for timed fixed races: vital and energy bars, a warning at high energy, the
 * elapsed time, and the gold, silver and bronze limits, which are set once on enable. Escape or
 * OnPause swaps Time.timeScale with a stored value, fires pauseEvent and asks RaceUIManager to
 * show the pause panel. A banner ad is shown while the panel is enabled and closed when it is
 * disabled.
 */
using UnityEngine;

public class FixedRaceRunningPanel : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so FixedRacePausePanel can reach this instance to toggle the pause back off.
	/// </summary>
	static public FixedRaceRunningPanel self;
	
	public UISprite m_EnergySprite;
	public UISprite m_VitalSprite;
	
	public UILabel timeElapseLabel;
	public UILabel goldTimeLabel;
	public UILabel silverTimeLabel;
	public UILabel bronzeTimeLabel;
	
	public GameObject warnObject;
	
	public bool testFire = false;
	

	/// <summary>
	/// Holds the time scale to swap in. Because it starts at 0, the first OnPause freezes time.
	/// </summary>
	private float previousTimeScale = 0.0f;
	
	static public event PauseDelegate pauseEvent;
	
	public delegate void PauseDelegate();
	
	void Awake()
	{
		self = this;
	}
	
	void OnEnable()
	{
		goldTimeLabel.text = TimeToString( TrackController.self.timeLimitGold );
		silverTimeLabel.text = TimeToString( TrackController.self.timeLimitSilver );
		bronzeTimeLabel.text = TimeToString( TrackController.self.timeLimitBronze );
		
		Adunion4Unity.Instance.showBannerAd(7);
	}
	
	void OnDisable()
	{
		Adunion4Unity.Instance.closeBannerAd();
	}
	
	void Update () 
	{		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnPause();
		}
		
		m_VitalSprite.fillAmount = MotorbikeSimu.self.m_Attribute.vital / MotorbikeSimu.self.m_Attribute.maxVital;
		m_EnergySprite.fillAmount = MotorbikeSimu.self.m_Attribute.energy / MotorbikeSimu.self.m_Attribute.maxEnergy;
		
		// The warning shows once energy reaches 80% of max, for example 80 of 100, and testFire
		// forces it on.
		warnObject.SetActive( testFire ||
			MotorbikeSimu.self.m_Attribute.energy >= MotorbikeSimu.self.m_Attribute.maxEnergy * 0.8f );
		
		timeElapseLabel.text = TimeToString ( TrackController.self.timeElapse );
	}
	
	public void OnPause()
	{
		// The swap works like this: at scale 1 with 0 stored, this call sets 0 and stores 1, and
		// the next call sets 1 again.
		float tempTime = previousTimeScale;
		
		previousTimeScale = Time.timeScale;
		
		Time.timeScale = tempTime;
		
		if( pauseEvent != null )
			pauseEvent();
		
		RaceUIManager.self.Pause();
	}
	
	string TimeToString( float seconds )
	{	
		// Hours, minutes and seconds are each truncated and zero-padded, so 3725.9 s gives
		// 01:02:05.
		return string.Format( "{0:D2}:{1:D2}:{2:D2}", (int)(seconds / 3600), (int)( ( seconds % 3600 ) / 60 ), (int)( seconds % 60 ) );
	}
}
