/*
 * A trigger volume that passes its spline to whatever enters it. A collider on the BossAI layer
 * gets the spline directly. A collider on the Player layer that is not MotorbikeSimu.self's own
 * object switches MotorbikeSimu.self to this spline. GameObjectNameComparer orders Transforms by
 * name for non-generic sorting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectNameComparer : IComparer {
	int IComparer.Compare(object a, object b) {
		// Both arguments must be Transforms, or the casts throw.
		return ((Transform)a).name.CompareTo(((Transform)b).name);
	}
}

public class SplineTrigger : MonoBehaviour {
	public SplineController m_SplineController;
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == LayerMask.NameToLayer("BossAI")) {
			other.GetComponent<BossAI>().SetSplineController(m_SplineController);
		} else if(other.gameObject.layer == LayerMask.NameToLayer("Player")) {
			// MotorbikeSimu.self's own object entering the trigger leaves its spline unchanged.
			if(other.gameObject != MotorbikeSimu.self.gameObject) {
				MotorbikeSimu.self.SetCurrentSplineController(m_SplineController);
			}
		}
		
	}
	
	void OnDrawGizmos() {
		if(m_SplineController == null) {
			// In the editor, a missing spline is filled from the parent's hierarchy, which
			// includes the parent itself.
			m_SplineController = transform.parent.GetComponentInChildren<SplineController>();
		}
	}
}
