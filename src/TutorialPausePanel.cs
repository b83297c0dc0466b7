/*
 * Tutorial pause menu. Resume toggles the tutorial HUD's pause, and RunAgain also restarts the
 * race.
 */
using UnityEngine;

public class TutorialPausePanel : PausePanel 
{
	protected override void Update()
	{
	}
	
	protected override void Resume()
	{
		TutorialRunningPanel.self.OnPause();
		RaceUIManager.self.Resume();
	}
	
	private void RunAgain()
	{
		Resume();
		
		FixedRaceSceneManager.self.RunAgain();
	}
}
