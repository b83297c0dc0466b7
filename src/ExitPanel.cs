/*
 * Hides its own panel on cancel, or quits the application on exit.
 */
using UnityEngine;

public class ExitPanel : MonoBehaviour 
{
	void OnCancel()
	{
		gameObject.SetActive( false );
	}
	
	void OnExit()
	{
		Application.Quit();
	}
}
