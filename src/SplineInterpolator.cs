using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the points added since Reset, each at its time, and gives the Hermite curve through them
/// with Catmull-Rom tangents, and the rotation between them. It moves nothing by itself.
/// </summary>
public class SplineInterpolator : MonoBehaviour
{
	List<Vector3> m_Points = new List<Vector3>();
	List<Quaternion> m_Rotations = new List<Quaternion>();
	List<float> m_Times = new List<float>();
	bool m_Closed;
	eWrapMode m_WrapMode;
	
	public void Reset()
	{
		m_Points.Clear();
		m_Rotations.Clear();
		m_Times.Clear();
		m_Closed = false;
	}
	
	public void AddPoint( Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut )
	{
		m_Points.Add( pos );
		m_Rotations.Add( quat );
		m_Times.Add( timeInSeconds );
	}
	
	/// <summary>
	/// Closes the loop: the first point comes again at the joining time, and tangents wrap around.
	/// </summary>
	public void SetAutoCloseMode( float joiningPointTime )
	{
		AddPoint( m_Points[0], m_Rotations[0], joiningPointTime, new Vector2( 0, 1 ) );
		m_Closed = true;
	}
	
	public void StartInterpolation( bool start, eWrapMode mode )
	{
		m_WrapMode = mode;
	}
	
	public Vector3 GetHermiteAtTime( float timeParam )
	{
		if( m_Points.Count < 2 )
		{
			return m_Points.Count == 0 ? Vector3.zero : m_Points[0];
		}
		
		float u;
		int i = GetSegment( timeParam, out u );
		float u2 = u*u;
		float u3 = u2*u;
		return m_Points[i]*(2*u3 - 3*u2 + 1) + GetTangent( i )*(u3 - 2*u2 + u)
			+ m_Points[i + 1]*(3*u2 - 2*u3) + GetTangent( i + 1 )*(u3 - u2);
	}
	
	public Quaternion GetQuaternionAtTime( float timeParam )
	{
		if( m_Rotations.Count < 2 )
		{
			return m_Rotations.Count == 0 ? Quaternion.identity : m_Rotations[0];
		}
		
		float u;
		int i = GetSegment( timeParam, out u );
		return Quaternion.Slerp( m_Rotations[i], m_Rotations[i + 1], u );
	}
	
	// Times outside the points clamp for ONCE and wrap for LOOP.
	int GetSegment( float t, out float u )
	{
		int last = m_Times.Count - 1;
		float start = m_Times[0];
		float length = m_Times[last] - start;
		if( m_WrapMode == eWrapMode.LOOP && length > 0f )
		{
			t = start + ( ( t - start ) % length + length ) % length;
		}
		else
		{
			t = Mathf.Clamp( t, start, m_Times[last] );
		}
		
		int i = 0;
		while( i < last - 1 && t > m_Times[i + 1] )
		{
			i++;
		}
		float span = m_Times[i + 1] - m_Times[i];
		u = span > 0f ? ( t - m_Times[i] ) / span : 0f;
		return i;
	}
	
	Vector3 GetTangent( int i )
	{
		int last = m_Points.Count - 1;
		int prev = i - 1;
		int next = i + 1;
		if( m_Closed )
		{
			// The last point repeats the first, so the neighbours across the joint are last-1 and 1.
			if( prev < 0 ) prev = last - 1;
			if( next > last ) next = 1;
		}
		else
		{
			prev = Mathf.Clamp( prev, 0, last );
			next = Mathf.Clamp( next, 0, last );
		}
		return ( m_Points[next] - m_Points[prev] )*0.5f;
	}
}
