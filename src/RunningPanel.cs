/*
 * Shows the HUD for endless races. Each frame it shows score, distance, the saved coin total, the
 * vital and energy bars, and a warning at 80% energy. Escape or OnPause swaps Time.timeScale with
 * a stored value, fires pauseEvent and shows the pause panel through RaceUIManager. ShowCarObj
 * places a marker at a given screen x, mirrored by side, and a banner ad is shown while the panel
 * is enabled.
 */
using UnityEngine;

public class RunningPanel : MonoBehaviour 
{
	static public RunningPanel self;
	
	public UISprite m_EnergySprite;
	public UISprite m_VitalSprite;
	
	public UILabel scoreLabel;
	public UILabel distanceLabel;
	public UILabel coinLabel;
	
	public GameObject warnObject;
	
	public GameObject carObj;
	
	public GameObject coinObject;

	/// <summary>
	/// Set by CoinAnimation to coinScaleLength and lowered each frame in Update.
	/// </summary>
	private float coinScaleTime;
	
	public float coinScaleLength;
	
	public float coinScaleSize;
	
	public bool testFire = false;
	
	static public event PauseDelegate pauseEvent;
	
	public delegate void PauseDelegate();
	
	void Awake()
	{
		self = this;
	}
	
	void Start()
	{
		// Resetting the stored scale makes the first OnPause in a scene freeze time.
		previousTimeScale = 0.0f;
	}
	
	void Update () 
	{		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnPause();
		}
		
		scoreLabel.text = "" + (int)MotorbikeSimu.self.m_Attribute.score;
		distanceLabel.text = "" + (int)MotorbikeSimu.self.m_Attribute.distance;
		// This shows the saved coin total from Data, not the coins collected in this run.
		coinLabel.text = "" + Data.Self.CurrentCoin;
		
		m_VitalSprite.fillAmount = MotorbikeSimu.self.m_Attribute.vital / MotorbikeSimu.self.m_Attribute.maxVital;
		m_EnergySprite.fillAmount = MotorbikeSimu.self.m_Attribute.energy / MotorbikeSimu.self.m_Attribute.maxEnergy;
		
		warnObject.SetActive( testFire ||
			MotorbikeSimu.self.m_Attribute.energy >= MotorbikeSimu.self.m_Attribute.maxEnergy * 0.8f );
		
		coinScaleTime -= Time.deltaTime;
	}
	
	public void ShowCarObj( bool show, float x, float side )
	{
		// The marker's current screen y and depth are kept, and only x is replaced.
		Vector3 pos = UICamera.currentCamera.WorldToScreenPoint( carObj.transform.position );
		
		if( side < 0.0f )
		{
			// A negative side measures x from the right edge, so on a 1280-wide screen an x of 100
			// puts the marker at 1180.
			pos.x = Screen.width - x;
		}
		else
		{
			pos.x = x;
		}
		
		// Clamping keeps the marker horizontally on screen.
		pos.x = Mathf.Clamp( pos.x, 0, Screen.width );
		carObj.transform.position = UICamera.currentCamera.ScreenToWorldPoint( pos );
	
		carObj.SetActive( show );
	}
	
	private float previousTimeScale = 0.0f;
	
	public void OnPause()
	{
		// This swaps the current scale with the stored one, so at scale 1 the first call sets 0
		// and stores 1, and the next call restores 1.
		float tempTime = previousTimeScale;
		
		previousTimeScale = Time.timeScale;
		
		Time.timeScale = tempTime;
		
		if( pauseEvent != null )
			pauseEvent();
		
		RaceUIManager.self.Pause();
	}
	
	public void CoinAnimation()
	{
		coinScaleTime = coinScaleLength;
	}
	
	void OnEnable()
	{
		Adunion4Unity.Instance.showBannerAd(7);
	}

    void OnDisable()
	{
		Adunion4Unity.Instance.closeBannerAd();
	}
}
