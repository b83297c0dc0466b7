/*
 * Streams the endless road. RoadManager picks each new segment's tag, the segment comes from the
 * pool, it is placed at the previous segment's end pose, and its spline is chained after the
 * previous front spline so cars can cross from one segment to the next. At most three segments
 * stay live. A segment's end trigger calls TriggerEnd, which adds one segment per segment.
 * NewRoadInfo is the record that carries the chosen tag and placement flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewRoadInfo
{
    private string tag;
    private Vector3 location;
    private Quaternion rot;
    private bool showCoin;
    private bool showSkill;
    private bool showTreasure;
    private bool showChest;
    private string trapTag;

    public NewRoadInfo()
    {
        trapTag = null;
    }

    public Vector3 Location
    {
        get { return location; }
        set { location = value; }
    }

    public Quaternion Rot
    {
        get { return rot; }
        set { rot = value; }
    }

    public bool ShowCoin
    {
        get { return showCoin; }
        set { showCoin = value; }
    }

    public bool ShowSkill
    {
        get { return showSkill; }
        set { showSkill = value; }
    }

    public string Tag
    {
        get { return tag; }
        set { tag = value; }
    }

    public bool ShowTreasure
    {
        get { return showTreasure; }
        set { showTreasure = value; }
    }

    public bool ShowChest
    {
        get { return showChest; }
        set { showChest = value; }
    }

    public string TrapTag
    {
        get { return trapTag; }
        set { trapTag = value; }
    }
}

public class MapManager : MonoBehaviour
{
    public static MapManager self;

    public GameObject frontRoad;

    public Transform startPoint;

    /// <summary>
    /// RoadManager.generateNextRoad fills this list. Only the first entry is used, and the list is
    /// cleared after each segment.
    /// </summary>
    List<NewRoadInfo> roadInfos;

    /// <summary>
    /// Live segments, oldest first; index 0 is the next one recycled.
    /// </summary>
    List<GameObject> curRoads;

    /// <summary>
    /// End pose of the newest segment, where the next segment is placed.
    /// </summary>
    Vector3 nextLocation;
    Quaternion nextRotation;

    public SplineController frontSplineController;
    void Awake()
    {
        self = this;
        curRoads = new List<GameObject>();
        roadInfos = new List<NewRoadInfo>();
    }

    // Use this for initialization
    void Start()
    {
        StartInitRoads();
    }

    void StartInitRoads()
    {
        roadInfos.Clear();
        initRoads();
    }

    GameObject _roadObj;
    StreetUtil _roadSu;
    RoadUtil _ru;
    int _index;

    void initRoads()
    {
        // Sends every live segment back to the pool, recycling its contents first, then rebuilds
        // from the start point.
        while (curRoads.Count > 0)
        {
            _roadObj = curRoads[0];
            _roadSu = _roadObj.GetComponent<StreetUtil>();
            _roadSu.recycleRoads();
            ObjectPool.self.addObject(_roadObj);
            curRoads.RemoveAt(0);
        }

        nextLocation = startPoint.position;
        nextRotation = startPoint.rotation;
        // Two segments are laid at the start so road already exists ahead before any end trigger
        // fires.
        createRoad();
        createRoad();
    }

    void createRoad()
    {
        // The oldest segment is removed before the new one is added, so at most three are live
        // afterwards.
        if (curRoads.Count >= 3)
        {
            _roadObj = curRoads[0];
            _roadSu = _roadObj.GetComponent<StreetUtil>();
            _roadSu.recycleRoads();
            ObjectPool.self.addObject(_roadObj);
            curRoads.RemoveAt(0);
        }

        RoadManager.self.generateNextRoad(roadInfos);
        NewRoadInfo nri = roadInfos[0];
        roadInfos.RemoveAt(0);
        _roadObj = ObjectPool.self.getObject(nri.Tag);
        frontRoad = _roadObj;
        _roadSu = _roadObj.GetComponent<StreetUtil>();
        _ru = _roadSu.myRoadUtil;

        // The old front spline is linked to the new one before it is replaced, so cars reaching
        // the old spline's last point can continue onto the new segment.
        frontSplineController.nextSplineController = _ru.m_SplineController;
        frontSplineController = _ru.m_SplineController;
        


        _roadObj.transform.rotation = nextRotation;
        _roadObj.transform.position = _ru.translateToParentPosition(nextLocation);
        _roadObj.SetActive(true);
        if (_roadSu.showObstacle)
        {
            _ru.ShowTrap();
        }
        curRoads.Add(_roadObj);

        roadInfos.Clear();
        nextLocation = _roadSu.GetEndLocation();
        nextRotation = _roadSu.GetEndRotation();
    }

    public void TriggerEnd(GameObject other)
    {
        // The root of the entering object must carry a StreetUtil. The triggered flag makes
        // repeated contacts with one segment create only one new segment.
        _su = other.transform.root.GetComponent<StreetUtil>();
        if (_su.IsTriggered())
            return;
        _su.Triggered();
        createRoad();
    }
    StreetUtil _su;
    Vector3 _newLocation;
    Quaternion _newRot;
}
