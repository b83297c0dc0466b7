/*
 * Returns from the tutorial's end screen to scene 0.
 */
using UnityEngine;

public class TutorialCompletePanel : MonoBehaviour 
{
	public void BackToMainScene()
	{
		Application.LoadLevel(0);
	}
}
