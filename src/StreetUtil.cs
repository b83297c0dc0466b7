/*
 * Lays pooled road pieces end to end after this street's end point and remembers them for return
 * to the pool. createNextRoad starts at end, fetches each piece by its Tag, rotates it and places
 * its start on the current point. It then advances the point to that piece's end. recycleRoads
 * clears the triggered flag, recycles the street's own road and pools every piece it created.
 */
using UnityEngine;
using System.Collections.Generic;

public class StreetUtil : MonoBehaviour {

	public RoadUtil myRoadUtil;
	public Transform end;
	private RoadUtil curRoadUtil;
    List<GameObject> roads;
    /// <summary>
    /// Set by Triggered and cleared by recycleRoads.
    /// </summary>
    bool isTriggered;
    public bool showObstacle;

    void Awake() {
        roads = new List<GameObject>();
    }

	public Vector3 GetEndLocation() {
		return myRoadUtil.getNextPosition();
	}

    public Quaternion GetEndRotation() {
        return myRoadUtil.getNextRotation();
    }

    public void createNextRoad(List<NewRoadInfo> _infos) {
        GameObject _g;
        Vector3 pos = end.position;
        Quaternion rot = end.rotation;
        foreach (NewRoadInfo info in _infos) {
            _g = ObjectPool.self.getObject(info.Tag);
            curRoadUtil = _g.GetComponent<RoadUtil>();

            // Rotation goes first, because translateToParentPosition measures the start offset in
            // the piece's current orientation.
            _g.transform.rotation = rot;
            _g.transform.position = curRoadUtil.translateToParentPosition(pos);
            // The next piece attaches at this piece's end, read after it has been moved.
            pos = curRoadUtil.getNextPosition();
            rot = curRoadUtil.getNextRotation();
            _g.SetActive(true);
            roads.Add(_g);
        }
    }

    public void Triggered() {
        isTriggered = true;
    }

    public bool IsTriggered() {
        return isTriggered;
    }

    public void recycleRoads() {
        isTriggered = false;
        myRoadUtil.recycle();
        foreach (GameObject g in roads) {
            ObjectPool.self.addObject(g);
        }
        // Clearing prevents a later recycle from pooling the same objects twice.
        roads.Clear();
    }

}
