/*
 * When a Player-layer collider enters, this starts the start road's hide countdown.
 */
using UnityEngine;

public class StartTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if( other.gameObject.layer != LayerMask.NameToLayer("Player") )
		{
			return;
		}
        StartRoadManager.self.Hide();

	}
}
