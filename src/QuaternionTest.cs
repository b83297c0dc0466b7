/*
 * Copies self's rotation onto other at start, then each frame combines that rotation with this
 * object's rotation.
 */
using UnityEngine;

public class QuaternionTest : MonoBehaviour 
{
	public Transform other;
	public Transform self;
	public Quaternion rot;
	
	void Start()
	{
		rot = self.rotation;
		other.rotation = rot;
	}
	
	void Update()
	{
		other.rotation = rot * transform.rotation;
	}
}
