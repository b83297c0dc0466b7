/*
 * Base pause menu. It shows the score, a leave-confirmation dialog and a return to scene 0. Resume
 * toggles RunningPanel's pause and then starts the countdown.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour 
{
	public UILabel scoreLabel;
	public GameObject confirmPanel;
	
	protected virtual void Update()
	{
		if(scoreLabel != null)
		{
			scoreLabel.text = "SCORE   " + Mathf.RoundToInt( MotorbikeSimu.self.m_Attribute.score );
		}
	}
	
	public void BackToMainScene()
	{
		Application.LoadLevel(0);
	}
	
	public void ShowConfirm()
	{
		confirmPanel.SetActive( true );
	}
	
	public void HideConfirm()
	{
		confirmPanel.SetActive( false );
	}
	
	protected virtual void Resume()
	{
		RunningPanel.self.OnPause();
		RaceUIManager.self.Resume();
	}
	
	void OnEnable()
	{
		// An interstitial ad is requested every time the pause menu opens.
		Adunion4Unity.Instance.showInterstitialAd("gamepause");
	}
}
