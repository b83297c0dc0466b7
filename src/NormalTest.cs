/*
 * Editor gizmo that casts straight down from the object, logs the hit object's name and draws the
 * surface normal ten units long.
 */
using UnityEngine;

public class NormalTest : MonoBehaviour 
{
	public LayerMask layerMask;
	void OnDrawGizmos()
	{
		Ray ray = new Ray( transform.position, -transform.up );
		RaycastHit hitInfo;
		if ( Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask) )
		{
			Debug.Log( "hit name = " + hitInfo.collider.gameObject.name );
			Gizmos.color = Color.blue;
			Gizmos.DrawLine( hitInfo.point, hitInfo.point + hitInfo.normal*10f );
		}
	}
}
