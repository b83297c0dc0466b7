/*
 * Mutes and restores this object's audio on pause events from three panels, subscribing only while
 * enabled. OnPause swaps the volume with a stored value that starts at 0, so 0.8 becomes 0 on one
 * pause and 0.8 on the next.
 */
using UnityEngine;

//每个panel上挂的声音管理器，用于在游戏暂停时关闭所有触发按钮时的声音，因为触发按钮时调用PlaySound只是载入一个声音的AudioObject
//对于循环声音会出错，所以在这里处理
public class SoundController : MonoBehaviour
{
	private float previousVolumn;
	
	void Awake()
	{
		previousVolumn = 0f;
	}

	void OnEnable()
	{
		RunningPanel.pauseEvent += OnPause;
		FixedRaceRunningPanel.pauseEvent += OnPause;
		TutorialRunningPanel.pauseEvent += OnPause;
	}

	void OnDisable()
	{
		RunningPanel.pauseEvent -= OnPause;
		FixedRaceRunningPanel.pauseEvent -= OnPause;
		TutorialRunningPanel.pauseEvent -= OnPause;
	}
	
	void OnPause()
	{
		float volume = previousVolumn;
		previousVolumn = audio.volume;
		audio.volume = volume;
	}
}
