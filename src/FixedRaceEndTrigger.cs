/*
 * Ends the fixed race when anything enters this trigger while the game state is running.
 */
using UnityEngine;

public class FixedRaceEndTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if (MotorbikeSimu.self.m_GameState == GameState.running)
        {
            MotorbikeSimu.self.GetComponent<RaceEnd>().OnRaceEnd();
        }
    }
}
