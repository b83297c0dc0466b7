/*
 * Reports this trigger object to MapManager when a Player-layer collider enters. The layer index
 * is looked up once in Awake.
 */
using UnityEngine;

public class StreetEndTrigger : MonoBehaviour {

	LayerMask m_PlayerLayer;

	void Awake()
	{
		m_PlayerLayer = LayerMask.NameToLayer("Player");
	}

	void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.layer == m_PlayerLayer )
		{

			MapManager.self.TriggerEnd(gameObject);
		}
	}
}
