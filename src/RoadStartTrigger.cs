/*
 * Looks up the parent's RoadUtil on the first enable and keeps that reference across later
 * enables.
 */
using UnityEngine;

public class RoadStartTrigger : MonoBehaviour
{
    private RoadUtil m_RoadUtil;


    void OnTriggerEnter()
    {

    }


    void OnEnable()
    {
        if (m_RoadUtil == null)
        {
            m_RoadUtil = transform.parent.GetComponent<RoadUtil>();
        }
    }
}
