/*
 * Switches the race screen between the running, pause, fail, mission-complete and challenge
 * panels. Before play starts or resumes, it runs a three-second 3-2-1 countdown. Most transitions
 * are coroutines that hide one panel, wait for the countdown, then show the running panel, with
 * MotorbikeSimu's game state set to countdown and then back to running. Shown panels fade in by
 * raising their UIPanel alpha, and other scripts reach this manager through the static self set in
 * Awake.
 */
using UnityEngine;
using System.Collections;

public class RaceUIManager : MonoBehaviour 
{
	static public RaceUIManager self;
	
	public GameObject m_RunningPanel;
	public GameObject m_FailPanel;
	public GameObject m_PausePanel;
	
	public GameObject challengePanel;
	public GameObject teachPanel;
	
	public UIButtonMessage challengeBackMessage;
	
	public GameObject missionCompletePanel;
	
	public GameObject m_CountdownPanel;
	public UISprite m_CountdownSprite;
	
	void Awake()
	{
		self = this;
	}
	
	void Start()
	{
		AudioListener.volume = Data.Self.Volumn;
		
		StartRun();
		
		if( Data.Self.RemoveAdDay == System.DateTime.Now.DayOfYear )
		{
			return;
		}
	}
	
	void CompleteToChallenge()
	{
		// The challenge panel's back button is pointed at ChallengeToComplete, so backing out
		// returns to the completion screen. FailToChallenge does the same for the fail screen.
		challengeBackMessage.functionName = "ChallengeToComplete";
		
		missionCompletePanel.SetActive( false );
		
		challengePanel.SetActive( true );
		
		FadeInPanel( challengePanel, 0.0f );
	}
	
	void ChallengeToComplete()
	{
		missionCompletePanel.SetActive( true );
		
		challengePanel.SetActive( false );
		
		FadeInPanel( missionCompletePanel, 0.0f );
	}
	
	void FailToChallenge()
	{
		challengeBackMessage.functionName = "ChallengeToFail";
		
		m_FailPanel.SetActive( false );
		
		challengePanel.SetActive( true );
		
		FadeInPanel( challengePanel, 0.0f );
	}
	
	void ChallengeToFail()
	{
		m_FailPanel.SetActive( true );
		
		challengePanel.SetActive( false );
		
		FadeInPanel( m_FailPanel, 0.0f );
	}
	
	/// <summary>
	/// Only swaps panels here. The running panels' OnPause changes the time scale before calling
	/// this.
	/// </summary>
	public void Pause()
	{
		m_RunningPanel.SetActive( false );
		m_PausePanel.SetActive( true );
	}
	
	public void Resume()
	{
		StartCoroutine( ExecuteResume() );
	}
	
	IEnumerator ExecuteResume()
	{
		m_PausePanel.SetActive( false );
		
		// Waiting on the nested coroutine keeps the running panel hidden until the countdown has
		// finished.
		yield return StartCoroutine( ExecuteCountdown() );
		
		m_RunningPanel.SetActive( true );
	}
	
	public void StartRun()
	{
		Camera3.self.StartAnimation();
		
		StartCoroutine ( ExecuteStartRun() );
	}
	
	IEnumerator ExecuteStartRun()
	{
		m_RunningPanel.SetActive( false );
		
		yield return StartCoroutine( ExecuteCountdown() );
		
		m_RunningPanel.SetActive( true );
	}
	
	public void RaceOver()
	{
		StartCoroutine( ExecuteRaceOver() );
	}
	
	IEnumerator ExecuteRaceOver()
	{
		// Yielding a value waits one frame before the panels are switched.
		yield return 1;
		
		m_RunningPanel.SetActive( false );
		m_FailPanel.SetActive( true );
		
		// The fail panel fades in after a one-second delay, while the other panels start fading at
		// once.
		FadeInPanel( m_FailPanel, 1.0f );
	}
	
	public void MissionComplete()
	{
		StartCoroutine( ExecuteMissionComplete() );
	}
	
	IEnumerator ExecuteMissionComplete()
	{
		yield return 1;
		
		m_RunningPanel.SetActive( false );
		missionCompletePanel.SetActive( true );
		
		FadeInPanel( missionCompletePanel, 0.0f );
	}
	
	public void Resurrect()
	{
		StartCoroutine( ExecuteResurrect() );
	}
	
	IEnumerator ExecuteResurrect()
	{
		m_FailPanel.SetActive( false );
		
		yield return StartCoroutine( ExecuteCountdown() );
		
		m_RunningPanel.SetActive( true );
		
		FadeInPanel( m_RunningPanel, 0.0f );
		
		MotorbikeSimu.self.m_GameState = GameState.running;
	}
	
	public void RunAgain()
	{
		StartCoroutine( ExecuteRunAgain() );
	}
	
	IEnumerator ExecuteRunAgain()
	{
		yield return StartCoroutine( ExecuteCountdown() );
		
		m_RunningPanel.SetActive( true );
		
		FadeInPanel( m_RunningPanel, 0.0f );
		
		MotorbikeSimu.self.m_GameState = GameState.running;
	}
	
	/// <summary>
	/// The state stays countdown while UI_3, UI_2 and UI_1 each show for one second. WaitForSeconds
	/// uses scaled time, so the countdown only advances while Time.timeScale is above zero, which
	/// is why the pause panels restore the scale before calling Resume.
	/// </summary>
	IEnumerator ExecuteCountdown()
	{
		MotorbikeSimu.self.m_GameState = GameState.countdown;
		
		m_CountdownPanel.SetActive( true );
		m_CountdownSprite.spriteName = "UI_3";
		
		yield return new WaitForSeconds( 1.0f );
		m_CountdownSprite.spriteName = "UI_2";
		
		yield return new WaitForSeconds( 1.0f );
		m_CountdownSprite.spriteName = "UI_1";
		
		yield return new WaitForSeconds( 1.0f );
		
		m_CountdownPanel.SetActive( false );
		
		MotorbikeSimu.self.m_GameState = GameState.running;
	}
	
	void FadeInPanel( GameObject panelObj, float waitTime )
	{
		StartCoroutine( ExecuteFadeInPanel( panelObj, waitTime ) );
	}
	
	IEnumerator ExecuteFadeInPanel( GameObject panelObj, float waitTime )
	{
		// The object must carry a UIPanel component.
		UIPanel panel = panelObj.GetComponent<UIPanel>();
		
		panel.alpha = 0.0f;
		
		yield return new WaitForSeconds( waitTime );
		
		// Alpha rises by the frame's elapsed seconds, so the panel reaches full opacity about one
		// second after waitTime.
		while( panel.alpha < 1.0f )
		{
			panel.alpha += Time.deltaTime;
			yield return 1;
		}
	}
}
