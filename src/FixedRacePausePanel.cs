/*
 * Fixed-race pause menu. Resume toggles this mode's HUD pause, and RunAgain also restarts the
 * race.
 */
using UnityEngine;

public class FixedRacePausePanel : PausePanel 
{
	protected override void Update()
	{
	}
	
	protected override void Resume()
	{
		FixedRaceRunningPanel.self.OnPause();
		RaceUIManager.self.Resume();
	}
	
	private void RunAgain()
	{
		Resume();
		
		FixedRaceSceneManager.self.RunAgain();
	}
}
