/*
 * Handles OnSelected from a raycast; only an unlocked character becomes current, but any character
 * is marked as selected.
 */
using UnityEngine;

public class CharacterSelectTrigger : MonoBehaviour {
	public int m_CharacterIndex;
	
	void OnSelected() {
		if(Data.Self.GetCharacterUnlocked(m_CharacterIndex)) {
			Data.Self.CurrentCharacter = m_CharacterIndex;
		}
		CharacterSelector.self.currentSelected = m_CharacterIndex;
	}
}
