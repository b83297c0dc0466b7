/*
 * Character version of the car panel. Every frame it shows the coin count, places a label over the
 * current character only if that character is unlocked, and puts an unlock button over each locked
 * character at positions from CharacterSelector. OnUnlock charges the price held in
 * CharacterUnlock.self, or opens MoreMoneyPanel when coins fall short.
 */
using UnityEngine;

public class CharacterPanel : MonoBehaviour {
	public static CharacterPanel self;
	public GameObject[] m_CharacterLabels;
	public GameObject[] unlockButtons;
	
	public GameObject unlockPanel;
	public UILabel priceLabel;
	public UILabel coinLabel;
	
	void Awake() {
		self = this;
	}
	
	void Update() {
		coinLabel.text = "" + Data.Self.CurrentCoin;
		
		int index = Data.Self.CurrentCharacter;
		for(int i=0; i<m_CharacterLabels.Length; i++) {
			bool isUnlocked = Data.Self.GetCharacterUnlocked(i);
			Vector3 tagPos = CharacterSelector.self.GetTagPositionByIndex(UICamera.currentCamera, i);
			// Converts from UI world space into this panel's local space; zeroing z drops the
			// depth left over from the scene projection.
			tagPos = this.transform.InverseTransformPoint(tagPos);
			tagPos.z = 0;
			
			if(i == index) {
				m_CharacterLabels[i].SetActive(isUnlocked);
				m_CharacterLabels[i].transform.localPosition = tagPos;
			} else {
				m_CharacterLabels[i].SetActive(false);
			}
			// Buttons are placed before they are shown, so a newly visible button is already in
			// position.
			unlockButtons[i].transform.localPosition = tagPos;
			unlockButtons[i].SetActive(!isUnlocked);
		}
	}
	
	void OnEnable() {
		unlockPanel.SetActive(false);	
	}
	
	private void OnUnlock() {
		// Uses the button last clicked, stored in CharacterUnlock.self. Having exactly the price
		// is enough: 50 coins buys a price of 50 and leaves 0.
		if(Data.Self.CurrentCoin >= CharacterUnlock.self.price) {
			Data.Self.CurrentCoin -= CharacterUnlock.self.price;
			Data.Self.SetCharacterUnlocked(CharacterUnlock.self.index, true);
		} else {
			MoreMoneyPanel.self.ShowDialog();
		}
		// The confirm panel closes whether or not the purchase went through.
		unlockPanel.SetActive(false);
	}
	
	void OnCancel() {
		unlockPanel.SetActive(false);	
	}
}
