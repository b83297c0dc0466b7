/*
 * Spinning coin. When a Player-layer collider touches it, it adds to the saved coin count and to
 * the run's score and coin tally, plays a sound and hides until it is enabled again.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {

    public float minRotateSpeed = 2f;
    public float maxRotateSpeed = 5f;
    public float score;
    public GameObject coinObj;
    private float rotateSpeed;

	// Update is called once per frame
	void Update () {
        transform.RotateAround(Vector3.up, rotateSpeed * Time.deltaTime);
	}

    void OnEnable()
    {
        // Each enable picks a new spin speed between min and max, so pooled coins do not turn in
        // step.
        rotateSpeed = Random.Range(minRotateSpeed, maxRotateSpeed);
        collider.enabled = true;
        coinObj.SetActive(true);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Data.Self.CurrentCoin++;
            MotorbikeSimu.self.m_Attribute.score += score;
            MotorbikeSimu.self.m_Attribute.coin++;
            SoundManager.self.CoinSound();

            // Turning off the collider stops a second contact from crediting the same coin twice.
            collider.enabled = false;
            coinObj.SetActive(false);

            if (RunningPanel.self != null)
            {
                RunningPanel.self.CoinAnimation();
            }
        }
    }
}
