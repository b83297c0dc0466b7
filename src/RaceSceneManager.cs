/*
 * Setup for the endless-mode scene. Start switches the bike to endless mode, and on level load
 * only the player matching the saved car index stays active.
 */
using UnityEngine;

public class RaceSceneManager : MonoBehaviour {

    public GameObject[] players;

    void Start()
    {
        MotorbikeSimu.self.endlessMode = true;
    }

    void Update()
    {
    }

	void OnLevelWasLoaded(int level)
    {
        int current = Data.Self.CurrentCar;
        for (int i = 0; i < players.Length; i++)
        {
            players[i].SetActive(i == current);
        }
    }
}
