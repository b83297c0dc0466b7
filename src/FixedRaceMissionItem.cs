/*
 * Level entry used inside a race. Playing an unlocked level restarts the fixed race in place and
 * hides the challenge panel.
 */
using UnityEngine;

public class FixedRaceMissionItem : MissionItem 
{
	public virtual void OnPlay()
	{
		if( Data.Self.GetLevelUnlocked( levelIndex ) )
		{
			Data.Self.CurrentChallenageLevel = levelIndex;
			FixedRaceSceneManager.self.RunAgain();
			
			RaceUIManager.self.challengePanel.SetActive( false );
			RaceUIManager.self.RunAgain();
			
			if( RaceEnd.self != null )
				RaceEnd.self.Restart();
		}
	}
}
