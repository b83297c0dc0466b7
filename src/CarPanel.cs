/*
 * Every frame, writes the coin count to a label and places a label over the current car only if
 * that car is unlocked. It also puts an unlock button over every locked car, at screen spots taken
 * from CarSelector. OnUnlock spends coins for the car stored in CarUnlock.self, or opens
 * MoreMoneyPanel when coins fall short.
 */
using UnityEngine;

public class CarPanel : MonoBehaviour {
	public static CarPanel self;
	public GameObject[] m_CarLabels;
	public GameObject[] unlockButtons;
	
	public GameObject unlockPanel;
	public UILabel priceLabel;
	public UILabel coinLabel;
	
	void Awake() {
		self = this;
	}
	
	void Update() {
		coinLabel.text = "" + Data.Self.CurrentCoin;
		
		int index = Data.Self.CurrentCar;
		for(int i=0; i<m_CarLabels.Length; i++) {
			bool isUnlocked = Data.Self.GetCarUnlocked(i);
			// The tag position comes back in UI-camera world space; it is converted into this
			// panel's local space and z is zeroed so the widget lies flat on the panel.
			Vector3 tagPos = CarSelector.self.GetTagPositionByIndex(UICamera.currentCamera, i);
			tagPos = this.transform.InverseTransformPoint(tagPos);
			tagPos.z = 0;
			
			if(i == index) {
				m_CarLabels[i].SetActive(isUnlocked);
				m_CarLabels[i].transform.localPosition = tagPos;
			} else {
				m_CarLabels[i].SetActive(false);
			}
			
			// Buttons are moved even while hidden, so they appear in the right place as soon as
			// they show.
			unlockButtons[i].SetActive(!isUnlocked);
			unlockButtons[i].transform.localPosition = tagPos;
		}
	}
	
	void OnEnable() {
		unlockPanel.SetActive(false);	
	}
	
	private void OnUnlock() {
		// This relies on CarUnlock.self, set by the clicked unlock button. Equal coins are enough:
		// with 100 coins, a car priced 100 unlocks and leaves 0.
		if(Data.Self.CurrentCoin >= CarUnlock.self.price) {
			Data.Self.CurrentCoin -= CarUnlock.self.price;
			Data.Self.SetCarUnlocked(CarUnlock.self.index, true);
		} else {
			MoreMoneyPanel.self.ShowDialog();
		}
		unlockPanel.SetActive(false);
	}
	
	void OnCancel() {
		unlockPanel.SetActive(false);	
	}
}
