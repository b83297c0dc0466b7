/*
 * Tutorial hint popup. ShowTutorial hides every hint object, shows the one for the given type,
 * opens the panel and freezes time, and OnOK closes it and resumes.
 */
using UnityEngine;

public class TeachPanel : MonoBehaviour 
{
	static public TeachPanel self;
	
	public GameObject teachPanel;
	
	public GameObject accelerateObj;
	public GameObject explodeObj;
	public GameObject hitObj;
	public GameObject turnObj;
	
	void Awake()
	{
		self = this;
	}
	
	public void ShowTutorial( TutorialType type )
	{
		accelerateObj.SetActive( false );
		explodeObj.SetActive( false );
		hitObj.SetActive( false );
		turnObj.SetActive( false );
		
		switch( type )
		{
		case TutorialType.accelerate:
			accelerateObj.SetActive( true );
			break;
		case TutorialType.explode:
			explodeObj.SetActive( true );
			break;
		case TutorialType.hit:
			hitObj.SetActive( true );
			break;
		case TutorialType.turn:
			turnObj.SetActive( true );
			break;
		}
		
		teachPanel.SetActive( true );
		
		// Setting the scale to 0 stops the race while the hint is open.
		Time.timeScale = 0.0f;
	}
	
	public void OnOK()
	{
		teachPanel.SetActive( false );
		
		// The scale is set to exactly 1 rather than to any earlier value.
		Time.timeScale = 1.0f;
	}
}
