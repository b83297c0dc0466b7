/*
 * Any trigger contact deactivates this obstacle and activates the pooled object named after it
 * plus "_dead", at the same position and rotation.
 */
using UnityEngine;

public class FixedRaceObstacleController : MonoBehaviour {

	void OnTriggerEnter () 
    {
        ApplyDead();
	}
	
	void ApplyDead()
    {
        gameObject.SetActive(false);
        GameObject deadObj = ObjectPool.self.getObject(gameObject.name + "_dead");
        deadObj.transform.position = transform.position;
        deadObj.transform.rotation = transform.rotation;
        deadObj.SetActive(true);
    }
}
