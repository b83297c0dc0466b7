/*
 * Each enable restarts a randomly chosen clip from animationNames at its first frame. The list
 * must be non-empty and must name existing clips.
 */
using UnityEngine;

public class RaceEndCamera : MonoBehaviour {

    public string[] animationNames = new string[] { "RaceEndWander" };
	// Use this for initialization

    void OnEnable()
    {
        PlayAnimation();
    }

    void PlayAnimation()
    {
        animation.Stop();
        string targetAni = animationNames[Random.Range(0, animationNames.Length)];
        animation[targetAni].time = 0;
        animation.Play(targetAni);
    }
}
