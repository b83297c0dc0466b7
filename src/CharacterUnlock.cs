/*
 * On click, stores itself in the static self as the pending unlock, then opens CharacterPanel's
 * confirm panel with its price.
 */
using UnityEngine;

public class CharacterUnlock : MonoBehaviour {
	public static CharacterUnlock self;
	public int index;
	public int price;
	
	void OnClick() {
		self = this;
		CharacterPanel.self.unlockPanel.SetActive(true);
		CharacterPanel.self.priceLabel.text = "" + price;
	}
}
