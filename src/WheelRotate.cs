using UnityEngine;

public class WheelRotate : MonoBehaviour {

    public float m_Speed = 10;
    private Vector3 localEuler;

	// Use this for initialization
	void Start () 
    {
        localEuler = transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () 
    {
        localEuler.x += m_Speed * Time.deltaTime;
        transform.localEulerAngles = localEuler;
	}
}
