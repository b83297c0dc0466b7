/*
 * A road piece that StreetUtil chains end to end. translateToParentPosition finds where to put the
 * root so that m_start lands on a given point. m_end then gives the position and rotation for the
 * next piece. recycle, which Start hooks into m_recycleObjectDelegate, recycles the spline
 * controller and hands queued objects back to ObjectPool. ShowTrap starts the obstacle cars under
 * one randomly chosen strategy object.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadUtil : MonoBehaviour
{
    public delegate void RecycleObjects();

    /// <summary>
    /// After Start, invoking this delegate runs recycle along with any other handlers added to it.
    /// </summary>
    public RecycleObjects m_recycleObjectDelegate;

	public Transform m_start;

	public Transform m_end;

	public SplineController m_SplineController;

	List<GameObject> m_RecyclableObjects;

    public List<GameObject> strategyObjs;
    /// <summary>
    /// Two lateral offsets that ResetShifts reorders in place.
    /// </summary>
    float[] shifts = new float[] {-10, 10};

	void Awake ()
	{
		// Created in Awake so recycle can drain it at any later point.
		m_RecyclableObjects =  new List<GameObject>();
	}


	// Use this for initialization
	void Start ()
	{
		m_recycleObjectDelegate += recycle;
	}

    public Vector3 translateToParentPosition(Vector3 v)
    {
        // Root offset that puts m_start at v. For example, root (0,0,0), m_start (0,0,5) and v
        // (100,0,0) give (100,0,-5). The rotation must be set first, because the offset depends on
        // it.
        return v - m_start.position + transform.position;
    }

    public Vector3 getNextPosition() {
        return m_end.position;
    }

    public Quaternion getNextRotation() {
        return m_end.rotation;
    }

    public void ShowTrap() {
        // Random.Range with int bounds excludes the upper bound, so every entry is equally likely.
        // The list needs at least one entry.
        ObstacleSpot[] obs = strategyObjs[Random.Range(0, strategyObjs.Count)].GetComponentsInChildren<ObstacleSpot>();
        for (int i = 0 ; i < obs.Length ; ++i) {
            obs[i].InitObstacleCar();
        }
    }

    public void ResetShifts() {
        // Ten random swaps. With two entries, each swap either exchanges them or, when p1 equals
        // p2, leaves them as they are.
        for (int i = 0 ; i < 10 ; ++i) {
            int p1 = Random.Range(0, shifts.Length);
            int p2 = Random.Range(0, shifts.Length);
            // swap rule
            float t = shifts[p1];
            shifts[p1] = shifts[p2];
            shifts[p2] = t;
        }
    }

	public void recycle()
	{
		m_SplineController.Recycle();

		// Drains the list from the front, pooling each object until none remain.
		while( m_RecyclableObjects.Count > 0 )
		{
			ObjectPool.self.addObject(m_RecyclableObjects[0]);

			m_RecyclableObjects.RemoveAt(0);
		}
	}
	
	void OnDrawGizmos()
	{
		// The editor gizmo pass fills a missing spline reference from the children, so recycle has
		// one.
		if( m_SplineController == null )
		{
			m_SplineController = GetComponentInChildren<SplineController>();
		}
	}
}
