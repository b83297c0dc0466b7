using UnityEngine;

public class CharacterUnlock : MonoBehaviour 
{
	static public CharacterUnlock self;	
	public int index;
	public int price;
	
	void OnClick()
	{
		self = this;		
		CharacterPanel.self.unlockPanel.SetActive(true);
		CharacterPanel.self.priceLabel.text = "" + price;
	}
}
