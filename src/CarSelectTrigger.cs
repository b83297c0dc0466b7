/*
 * Reacts to the OnSelected message from a raycast; a locked car is marked as selected but is not
 * made the current car.
 */
using UnityEngine;

public class CarSelectTrigger : MonoBehaviour {
	public int m_CarIndex;
	
	void OnSelected() {
		if(Data.Self.GetCarUnlocked(m_CarIndex)) {
			Data.Self.CurrentCar = m_CarIndex;
		}
		CarSelector.self.currectSelected = m_CarIndex;
	}
}
