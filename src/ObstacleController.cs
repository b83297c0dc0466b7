/*
 * Traffic car that follows a spline. Each physics step eases its speed toward the shared obstacle
 * speed and its sideways offset toward the target, then asks the spline for the next point. At the
 * spline's last point it moves to the linked next spline, or deactivates if there is none.
 * Touching the player adds score and swaps it for its "_dead" variant. SetSplineControllerAndSpeed
 * must run first, because it creates the path state and subscribes to the spline's recycle event.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour {

    public SplineController m_SplineController;
    private float m_CurrentShiftValue = 0;
    private float m_TargetShiftValue = 0;
    private float m_CurrentSpeed = 0;
    private float m_TargetSpeed = 0;

    public float score = 100;
    private NextPoint m_PreState;
    public int m_CarIndex = 0;
    public CharacterUtils m_CharacterUtil;
	// Use this for initialization
	void Start () 
    {
        if (m_CharacterUtil != null)
        {
            m_CharacterUtil.SetCarAndCharacter(m_CarIndex, UnityEngine.Random.Range(0, 7));
        }   
	}

    /// <summary>
    /// 与玩家碰撞后，障碍消失，紧急情况
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            MotorbikeSimu.self.m_Attribute.score += score;
            ApplyDead();
        }
    }

	// Update is called once per frame
    void FixedUpdate()
    {
        if (m_SplineController == null)
        {
            return;
        }
        // Lerp by deltaTime*5 closes part of the gap each step; for example, with a 0.02 s step, t
        // is 0.1, so speed goes from 0 toward 20 as 2, then 3.8.
        m_CurrentSpeed = Mathf.Lerp(m_CurrentSpeed, CompeteManager.self.obstacleCarSpeed, Time.deltaTime * 5);
        m_CurrentShiftValue = Mathf.Lerp(m_CurrentShiftValue, m_TargetShiftValue, Time.deltaTime * 5);
        m_PreState = m_SplineController.GetNextPoint(m_PreState, Time.deltaTime, m_CurrentSpeed);

        // The offset uses the car's right axis from before this step's rotation is applied.
        transform.position = m_PreState.point + transform.right * m_CurrentShiftValue;
        transform.rotation = m_PreState.rotation;

        if (m_PreState.isLastIndex)
        {
            if (m_SplineController.nextSplineController == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // SetSplineController resumes at point index 10 on the new spline.
                SetSplineController(m_SplineController.nextSplineController);
            }
        }
    }

    void ApplyDead()
    {
        gameObject.SetActive(false);
        GameObject deadObj = ObjectPool.self.getObject(gameObject.name + "_dead");
        deadObj.transform.position = transform.position;
        deadObj.transform.rotation = transform.rotation;
        deadObj.SetActive(true);
    }

    public void SetSplineControllerAndSpeed(SplineController sc, float speed, int index, float shift)
    {
        if (m_PreState == null)
        {
            m_PreState = new NextPoint();
        }
        m_SplineController = sc;
        AddDelegate();
        m_TargetSpeed = speed;
        m_TargetShiftValue = shift;

        // The sideways shift takes effect at once, while speed starts at zero and eases up.
        m_CurrentShiftValue = m_TargetShiftValue;
        m_CurrentSpeed = 0;
        // The car is placed at point index and heads for index + 1.
        m_PreState.nextIndex = index + 1;
        m_PreState.point = m_SplineController.GetPointByIndex(index);
        transform.position = m_PreState.point + transform.right * m_CurrentShiftValue;
        m_PreState.preTime = Time.time;
    }

    public void SetSplineController(SplineController sc)
    {
        // Unsubscribing from the old spline stops its recycle from pooling this car.
        m_SplineController.m_SplineControllerRecycle -= Recycle;
        m_SplineController = sc;
        AddDelegate();
        m_PreState.nextIndex = 10;
        m_PreState.preTime = Time.time;
    }

    private void AddDelegate()
    {
        m_SplineController.m_SplineControllerRecycle += Recycle;
    }

    private void Recycle()
    {
        // Unsubscribing before pooling means a later recycle of this spline does not act on the
        // car again.
        m_SplineController.m_SplineControllerRecycle -= Recycle;
        gameObject.SetActive(false);
        ObjectPool.self.addObject(gameObject);
    }
}
