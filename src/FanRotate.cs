/*
 * Spins the object about its own forward axis, scaled by frame time so the spin rate does not
 * depend on frame rate.
 */
using UnityEngine;

public class FanRotate : MonoBehaviour {
	public float m_Speed = 10f;

	void Update()
	{
		transform.RotateAround( transform.forward, Time.deltaTime*m_Speed );
	}
}
