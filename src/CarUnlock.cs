/*
 * On click, records itself as the pending unlock in the static self, then opens CarPanel's confirm
 * panel showing its price.
 */
using UnityEngine;

public class CarUnlock : MonoBehaviour {
	public static CarUnlock self;
	public int index;
	public int price;
	
	void OnClick() {
		self = this;
		CarPanel.self.unlockPanel.SetActive(true);
		CarPanel.self.priceLabel.text = "" + price;
	}
}
