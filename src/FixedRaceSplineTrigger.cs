/*
 * Trigger that hands its SplineController to the player when a Player-layer collider, other than
 * the player's own root object, enters; while gizmos draw in the editor, an empty reference is
 * filled from children.
 */
using UnityEngine;

public class FixedRaceSplineTrigger : MonoBehaviour 
{
	public SplineController m_SplineController;

	void OnTriggerEnter(Collider other)
	{
		if ( other.gameObject.layer == LayerMask.NameToLayer( "Player" ) && other.gameObject != MotorbikeSimu.self.gameObject )
		{
			MotorbikeSimu.self.SetCurrentSplineController( m_SplineController );
		}
	}

	void OnDrawGizmos()
	{
		if ( m_SplineController == null )
		{
			m_SplineController = GetComponentInChildren<SplineController>();
		}
	}
}
