/*
 * Ring the player passes through. The first trigger contact plays the ring sound and sets trigger;
 * from then on, each frame snaps the ring to the bike's pose and shrinks it toward zero scale.
 */
using UnityEngine;

public class CircleController : MonoBehaviour {

    public bool trigger = false;

	// Update is called once per frame
	void Update () {

        if (!trigger)
        {
            return;
        }

        transform.rotation = MotorbikeSimu.self.transform.rotation;
        transform.position = MotorbikeSimu.self.transform.position;



        Vector3 scale = transform.localScale;
        scale = Vector3.Lerp(scale, Vector3.zero, Time.deltaTime * 5);
        transform.localScale = scale;
	}

    void OnTriggerEnter()
    {
        if (trigger)
        {
            return;
        }
        trigger = true;

        SoundManager.self.CrossRing();
    }
}
