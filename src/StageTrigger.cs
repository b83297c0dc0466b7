/*
 * The bike's gravity is off from any trigger entry until the next trigger exit.
 */
using UnityEngine;

public class StageTrigger : MonoBehaviour {

	void OnTriggerEnter () 
    {
        MotorbikeSimu.self.useGravity = false;
	}

    void OnTriggerExit()
    {
        MotorbikeSimu.self.useGravity = true;
    }
}
