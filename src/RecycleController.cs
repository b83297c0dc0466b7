/*
 * Timer that destroys or pools its object recycleTime seconds after each enable; autoDestroy takes
 * precedence over autoRecycle.
 */
using UnityEngine;

public class RecycleController : MonoBehaviour {

    public bool autoRecycle = false;
    public bool autoDestroy = false;
    public float recycleTime = 0;
    private float timeTick = 0;

    void Update()
    {
        // The countdown keeps running during pause and race end and only the action waits, so an
        // expired timer acts as soon as play resumes.
        timeTick -= Time.deltaTime;
        if (MotorbikeSimu.self.m_GameState == GameState.pause || MotorbikeSimu.self.m_GameState == GameState.raceEnd)
        {
            return;
        }
        if(timeTick < 0)
        {
            if(autoDestroy)
            {
                Destroy(gameObject);
            }
            else if(autoRecycle)
            {
                ObjectPool.self.addObject(gameObject);
            }
        }
    }

	// Use this for initialization
    void OnEnable()
    {
        timeTick = recycleTime;
    }
}
