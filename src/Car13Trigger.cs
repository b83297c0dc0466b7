/*
 * Passes trigger contacts on this collider to the assigned obstacle's handler.
 */
using UnityEngine;

public class Car13Trigger : MonoBehaviour {

    public ObstacleController obstacleController;

    void OnTriggerEnter(Collider other)
    {
        obstacleController.OnTriggerEnter(other);
    }
}
