/*
 * Picks which rider model is visible and which riding clip plays for a bike and rider index. For
 * bike 0 it also copies the bike model's rotation onto this object every frame.
 */
using UnityEngine;

public class CharacterUtils : MonoBehaviour {

    public Animation[] m_CharacterAnimations;
    public GameObject[] m_CharacterModels;
    private string m_AnimationName;

    public Transform m_CarModel;
    private int m_CurrentCharacterIndex;
    private int m_CurrentCarIndex;
    private int m_CurrentAnimationIndex;
    private bool m_needTilt;

	// Update is called once per frame
	void Update () 
    {
        if (m_needTilt)
        {
            transform.eulerAngles = m_CarModel.eulerAngles;
        }
	}

    public void SetCarAndCharacter(int car, int character)
    {
        m_CurrentCharacterIndex = character;
        m_CurrentCarIndex = car;
        // Riders 0–3 use animation set 0 and riders 4–7 use set 1; for example, rider 5 on car 2
        // gives set 5/4 = 1 and the clip "ani_woman_moto03".
        m_CurrentAnimationIndex = character / 4;
        //在m_CharacterAnimations中，男人在前，女人在后
        if (m_CurrentCharacterIndex > 3)
        {
            //女人
            m_AnimationName = "ani_woman_moto0" + (car + 1);
        }
        else
        {
            //男人
            m_AnimationName = "ani_man_moto0" + (car + 1);
        }
        

        m_CharacterAnimations[m_CurrentAnimationIndex].Play(m_AnimationName);
        for (int i = 0; i < m_CharacterModels.Length; i++)
        {
            m_CharacterModels[i].SetActive(i == character);
        }

        // Only car 0 makes Update follow the bike model's tilt.
        m_needTilt = car == 0;

        
    }
}
