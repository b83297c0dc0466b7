/*
 * Shared spark emitter. Each Spark call moves it to the hit point facing dir and emits five
 * particles. Crash audio starts only when idle, and Update stops it about 0.1 s later.
 */
using UnityEngine;

public class SparkParticle : MonoBehaviour {

    public static SparkParticle self;
    float crashTime = 0;

    void Awake()
    {
        self = this;
    }

	// Update is called once per frame
	void Update () {
        crashTime -= Time.deltaTime;
        if (crashTime < 0)
        {
            audio.Stop();
        }
	}

    public void Spark(Vector3 point, Vector3 dir)
    {
        transform.position = point;
        transform.forward = dir;
        particleSystem.Emit(5);

        if (!audio.isPlaying)
        {
            audio.Play();
            crashTime = 0.1f;
        }
    }
}
