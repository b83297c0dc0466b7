/*
 * Breakable block: any trigger contact hides its visual and collider and shows a pooled "_dead"
 * counterpart at the same pose, and each re-enable restores the block for reuse.
 */
using UnityEngine;

public class BlockController : MonoBehaviour {

    public GameObject blockObj;

	void OnTriggerEnter () 
    {
        ApplyDead();
	}
	
    void OnEnable()
    {
        collider.enabled = true;
        blockObj.SetActive(true);
    }

    void ApplyDead()
    {
        collider.enabled = false;
        blockObj.SetActive(false);
        GameObject deadObj = ObjectPool.self.getObject(name + "_dead");
        deadObj.transform.rotation = transform.rotation;
        deadObj.transform.position = transform.position;
        deadObj.SetActive(true);
    }
}
