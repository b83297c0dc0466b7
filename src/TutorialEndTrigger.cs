/*
 * Ends the tutorial race when something enters the trigger while the game state is running.
 */
using UnityEngine;

public class TutorialEndTrigger : MonoBehaviour 
{
	void OnTriggerEnter()
	{
		if( MotorbikeSimu.self.m_GameState == GameState.running )
		{
			MotorbikeSimu.self.GetComponent<RaceEnd>().OnRaceEnd();
		}
	}
}
