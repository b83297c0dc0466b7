/*
 * Caches the ObstacleController on its parent the first time it is enabled and reuses it on later
 * enables.
 */
using UnityEngine;

public class ObstacleFrontEndTrigger : MonoBehaviour {

    private ObstacleController m_MyController;
	// Use this for initialization
    void OnEnable()
    {
        if (m_MyController == null)
        {
            m_MyController = transform.parent.GetComponent<ObstacleController>();
        }
    }

	void OnTriggerEnter () 
    {

        
	}
}
