/*
 * Moves a camera after MotorbikeSimu in FixedUpdate during countdown and running, and leaves it
 * still while paused or after the race ends. Each step copies the bike's camera settings. It eases
 * the height toward bike height plus the offset, and eases the position toward a point distance
 * behind the bike. It also eases the look offset, turned into the bike's frame, then aims at the
 * result. ResetCamera snaps behind the bike immediately.
 */
using UnityEngine;

public class smoothfollow : MonoBehaviour
{
    public static smoothfollow self;
    public bool follow;
    public Transform target;

    Transform tr;				// camera transform

    public float height;
    public float heightDamping;
    public float distance;

    private float wantedHeight;
    private float currentHeight;

    public Vector3 lookRelativePosition;
    Vector3 currentLookRelativePosition;
    Vector3 targetLookRelativePosition;
    public float relativePositionDamping;

    Vector3 lookPoint;
    Vector3 gizPoint;
    void Awake()
    {
        self = this;
        tr = transform;
    }

    void Start()
    {
        target = MotorbikeSimu.self.transform;
        // The offset is seeded in world space so the first blend does not start from zero.
        targetLookRelativePosition = target.TransformDirection(lookRelativePosition);
        currentLookRelativePosition = targetLookRelativePosition;
    }

    void FixedUpdate()
    {
        if(!follow)
            return;
                    
        switch(MotorbikeSimu.self.m_GameState)
        {
            case GameState.pause:
            case GameState.raceEnd:
                break;
            case GameState.countdown:
            case GameState.running:
                NormalFollow();
                break;
        }
    }

    void NormalFollow()
    {
        height = MotorbikeSimu.self.cameraAttribute.height;
        distance = MotorbikeSimu.self.cameraAttribute.distance;
        heightDamping = MotorbikeSimu.self.cameraAttribute.heightDamping;
        lookRelativePosition = MotorbikeSimu.self.cameraAttribute.lookRelativePosition;

        wantedHeight = target.position.y + height;
        currentHeight = tr.position.y;
        // With heightDamping 2 and a step of 0.02 s, the camera closes 4% of the height gap per
        // step. Lerp clamps its factor, so a factor of 1 or more snaps.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        Vector3 v = target.position;
        v = new Vector3(v.x, currentHeight, v.z);
        // The camera eases toward the point distance behind the bike.
        v -= target.forward * distance;
        // A factor of 10 × 0.02 closes 20% of the gap per step.
        v = Vector3.Lerp(tr.position, v, Time.deltaTime * 10);
        tr.position = v;
        
        targetLookRelativePosition = target.TransformDirection(lookRelativePosition);
        // Blending the offset in world space makes it swing smoothly when the bike turns.
        currentLookRelativePosition = Vector3.Lerp(currentLookRelativePosition, targetLookRelativePosition, Time.deltaTime * relativePositionDamping);
        lookPoint = target.position + currentLookRelativePosition;
        tr.LookAt(lookPoint);
    }

    public void ResetCamera()
    {
        if (target != null)
        {
            Vector3 v = target.position;
            v -= target.forward * distance;
            // Here y is replaced after stepping back, so bike pitch does not shift the height,
            // unlike in NormalFollow. This uses currentHeight from the last follow step, which is
            // 0 before any step.
            v = new Vector3(v.x, currentHeight, v.z);
            tr.position = v;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(gizPoint, 1);
    }

    /// <summary>
    /// Switching to running starts the race timer and the start-road countdown.
    /// </summary>
    void CountDownOver()
    {
        MotorbikeSimu.self.m_GameState = GameState.running;
    }
}
