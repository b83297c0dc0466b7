/*
 * Shows one tutorial hint the first time something enters this trigger.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour 
{
	public TutorialType type;
	
	/// <summary>
	/// Set on the first entry, so any later entries do nothing.
	/// </summary>
	private bool isTriggered;
	
	void Awake()
	{
		isTriggered = false;
	}
	
	void OnTriggerEnter()
	{
		if( isTriggered )
			return;
		
		isTriggered = true;
		
		TeachPanel.self.ShowTutorial( type );
	}
}
