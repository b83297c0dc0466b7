/*
 * Keeps the slider, the saved volume and AudioListener.volume in step. They are loaded on enable
 * and saved on each slider change.
 */
using UnityEngine;

public class OptionPanel : MonoBehaviour 
{
	public UISlider slider;
	
	void OnEnable()
	{
		slider.sliderValue = Data.Self.Volumn;
		AudioListener.volume = Data.Self.Volumn;
	}
	
	public void OnSliderChange()
	{
		Data.Self.Volumn = UIProgressBar.current.value;
		AudioListener.volume = UIProgressBar.current.value;
	}
}
