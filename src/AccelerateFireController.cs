using UnityEngine;

public class AccelerateFireController : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        renderer.enabled = MotorbikeSimu.self.m_IsAccelerate;
	}
}
