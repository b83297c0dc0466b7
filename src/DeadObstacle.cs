/*
 * On each enable, spawns the shared explosion prefab at the marker's position and plays the crash
 * sound.
 */
using UnityEngine;

public class DeadObstacle : MonoBehaviour {

    public Transform explosionTrans;

	// Use this for initialization
	void OnEnable () 
    {
        Instantiate(CompeteManager.self.ObstacleExplosionPrefab, explosionTrans.position, Quaternion.identity);
        SoundManager.self.CarCrash();
	}
}
