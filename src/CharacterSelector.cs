/*
 * Raycasts from the scene camera on one touch or a mouse press and sends OnSelected to the object
 * it hits. It also projects the tag anchors of characters into UI-camera world space for overlays.
 * currentSelected is initialised from the saved character.
 */
using UnityEngine;

public class CharacterSelector : MonoBehaviour {
	public static CharacterSelector self;
	
	public int currentSelected = 0;
	public Camera m_SceneCamera;
	public Transform[] m_TagPositionTrans;
	
	void Awake() {
		self = this;	
	}
	
	// Use this for initialization
	void Start () {
		currentSelected = Data.Self.CurrentCharacter;
	}
	
	// Update is called once per frame
	void Update () {
		// While exactly one finger is down, this fires every frame; the mouse branch fires only on
		// the press frame.
		if(Input.touchCount == 1)  {
			ProcessTouch(Input.GetTouch(0).position);
		} else if(Input.GetMouseButtonDown(0)) {
			ProcessTouch(Input.mousePosition);
		}
	}
	
	void ProcessTouch( Vector3 screenPos ) {
		RaycastHit hitInfo;
		Ray ray = m_SceneCamera.ScreenPointToRay(screenPos);
		if(Physics.Raycast(ray, out hitInfo)) {
			// The hit object's components, such as CharacterSelectTrigger, get OnSelected.
			hitInfo.transform.SendMessage("OnSelected");
		}
	}
	
	public Vector3 GetTagPosition(Camera uiCamera) {
		// Scene world space to screen pixels to UI world space; z still holds the distance from
		// the scene camera.
		Vector3 pos = m_SceneCamera.WorldToScreenPoint(m_TagPositionTrans[currentSelected].position);
		pos = uiCamera.ScreenToWorldPoint(pos);
		return pos;
	}
	
	public Vector3 GetTagPositionByIndex(Camera uiCamera, int index) {
		// Same as GetTagPosition, but for any anchor index.
		Vector3 pos = m_SceneCamera.WorldToScreenPoint(m_TagPositionTrans[index].position);
		pos = uiCamera.ScreenToWorldPoint(pos);
		return pos;
	}
}
