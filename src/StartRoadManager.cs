/*
 * Hides the start road once Hide has been called and five seconds of running time have passed.
 * Before Hide is called, hideTime stays infinite and the road never hides.
 */
using UnityEngine;

public class StartRoadManager : MonoBehaviour {

	public static StartRoadManager self;
	public GameObject startRoad;
    public float hideTime;

	void Awake() {
		self = this;
        hideTime = float.PositiveInfinity;
	}

	public void Hide() {
        hideTime = 5;
	}


    void Update()
    {
        if (MotorbikeSimu.self.m_GameState != GameState.running)
        {
            return;
        }
        // Counts down only while running, so pauses stop the timer.
        hideTime -= Time.deltaTime;
        if (hideTime > 0) {
            return;
        }
        startRoad.SetActive(false);

    }
}
