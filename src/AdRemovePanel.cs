/*
 * Shows the dialog for three seconds and then hides it again, using a coroutine. OnClose hides the
 * dialog at once and stops the pending timer.
 */
using UnityEngine;
using System.Collections;

public class AdRemovePanel : MonoBehaviour {
	public static AdRemovePanel self;
	public GameObject dialog;
	
	void Awake() {
		self = this;
	}
	
	public void ShowDialog() {
		StartCoroutine("ExecuteShowDialog");
	}
	
	private IEnumerator ExecuteShowDialog() {
		dialog.SetActive(true);
		yield return new WaitForSeconds(3);
		dialog.SetActive(false);
	}
	
	private void OnClose() {
		// The coroutine was started by its string name, so it can be stopped by that same name.
		StopCoroutine("ExecuteShowDialog");
		dialog.SetActive(false);
	}
}
