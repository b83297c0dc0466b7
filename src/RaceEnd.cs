/*
 * Ends a race: sets the raceEnd state, shows mission complete and the end camera, and awards only
 * if the tutorial was already finished before marking it finished. self is set on each enable.
 */
using UnityEngine;

public class RaceEnd : MonoBehaviour {

    public static RaceEnd self;
    public GameObject endCamera;

    public void OnRaceEnd()
    {
        MotorbikeSimu.self.m_GameState = GameState.raceEnd;
        RaceUIManager.self.MissionComplete();

        endCamera.SetActive(true);

        if (Data.Self.IsTutorialComplete)
        {
            TrackController.self.Award();
        }
        Data.Self.IsTutorialComplete = true;
    }

    public void Restart()
    {
        endCamera.SetActive(false);
    }

    void OnEnable()
    {
        self = this;
    }
}
