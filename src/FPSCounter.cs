/*
 * Measures frame rate with a coroutine that counts frames across each half-second wait and divides
 * by the real time that passed; 31 frames in 0.52 seconds gives fps 60.
 */
using System.Collections;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public static FPSCounter self;

	public int fps;

	void Awake()
	{
		self = this;
	}

	void Start()
	{
		StartCoroutine(FPS());
	}

	IEnumerator FPS()
	{
		while(true)
		{
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			
			yield return new WaitForSeconds(0.5f);
			
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			
			fps = Mathf.RoundToInt(frameCount/timeSpan);
		}
	}
}
