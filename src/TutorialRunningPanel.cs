/*
 * Shows the tutorial HUD: vital and energy bars with a warning at 80% of max energy. On Escape it
 * pauses by swapping Time.timeScale with a stored value, firing pauseEvent and showing the pause
 * panel.
 */
using UnityEngine;

public class TutorialRunningPanel : MonoBehaviour 
{
	static public TutorialRunningPanel self;
	
	public UISprite m_EnergySprite;
	public UISprite m_VitalSprite;
	
	public GameObject warnObject;
	
	public bool testFire = false;
	

	private float previousTimeScale = 0.0f;
	
	static public event PauseDelegate pauseEvent;
	
	public delegate void PauseDelegate();
	
	void Awake()
	{
		self = this;
	}
	
	void Update () 
	{		
		// Escape is ignored while a hint is open, because time is already at 0 and the swap would
		// store 0 as the scale to restore.
		if( Input.GetKeyDown( KeyCode.Escape ) && !TeachPanel.self.teachPanel.activeSelf )
		{
			OnPause();
		}
		
		m_VitalSprite.fillAmount = MotorbikeSimu.self.m_Attribute.vital / MotorbikeSimu.self.m_Attribute.maxVital;
		m_EnergySprite.fillAmount = MotorbikeSimu.self.m_Attribute.energy / MotorbikeSimu.self.m_Attribute.maxEnergy;
		
		warnObject.SetActive( testFire ||
			MotorbikeSimu.self.m_Attribute.energy >= MotorbikeSimu.self.m_Attribute.maxEnergy * 0.8f );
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
}
