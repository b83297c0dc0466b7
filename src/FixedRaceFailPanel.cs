/*
 * Fail screen for fixed races that turns off the inherited timer and label updates and offers a
 * retry or exit.
 */
using UnityEngine;

public class FixedRaceFailPanel : FailPanel 
{
	private void RunAgain()
	{		
		FixedRaceSceneManager.self.RunAgain();
		RaceUIManager.self.Resurrect();
	}

	private void BackToMainScene()
	{
		Application.LoadLevel(0);
	}

	protected override void OnEnable()
	{
	}

	protected override void Update ()
	{
	}
}
