/*
 * Plays three camera clips in sequence: StartAnimation plays Camera 3, each *Over method (reached
 * by name, as nothing here calls it) plays the next clip, and the last one stops the animation and
 * sets the game running.
 */
using UnityEngine;

public class Camera3 : MonoBehaviour {

    public static Camera3 self;

	// Use this for initialization
	void Awake () 
    {
        self = this;
	}

    void Camera3Over()
    {
        animation.Play("Camera 2");
    }

    void Camera2Over()
    {
        animation.Play("Camera 1");
    }

    void Camera1Over()
    {
        animation.Stop();
        MotorbikeSimu.self.m_GameState = GameState.running;
    }

    public void StartAnimation()
    {
        animation.Play("Camera 3");
    }
}
