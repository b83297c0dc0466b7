/*
 * Passes every trigger contact on this collider to the bike's handler.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other)
    {
        MotorbikeSimu.self.PlayerOnTriggerEnter(other);
    }
}
