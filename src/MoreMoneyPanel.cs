/*
 * Shows the not-enough-coins dialog for three seconds and then hides it. OnClose stops the timer
 * and hides the dialog at once.
 */
using UnityEngine;
using System.Collections;

public class MoreMoneyPanel : MonoBehaviour 
{
	static public MoreMoneyPanel self;
	
	public GameObject dialog;
	
	void Awake()
	{
		self = this;
		dialog.SetActive( false );
	}
	
	public void ShowDialog()
	{
		// The coroutine is started by name so that OnClose can stop it with the same string.
		StartCoroutine( "ExecuteShowDialog" );
	}
	
	IEnumerator ExecuteShowDialog()
	{
		dialog.SetActive( true );
		
		yield return new WaitForSeconds( 3.0f );

		dialog.SetActive( false );
	}
	
	public void OnClose()
	{
		StopCoroutine( "ExecuteShowDialog" );
		dialog.SetActive( false );
	}
}
