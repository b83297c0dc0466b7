using UnityEngine;

/// <summary>
/// The menu's camera: each move plays the camera's animation clip of its own name.
/// </summary>
public class UICameraController : MonoBehaviour
{
	public static UICameraController self;
	
	void Awake()
	{
		self = this;
	}
	
	public void MainToCharacter()
	{
		animation.Play( "MainToCharacter" );
	}
	
	public void CharacterToMain()
	{
		animation.Play( "CharacterToMain" );
	}
	
	public void CharacterToCar()
	{
		animation.Play( "CharacterToCar" );
	}
	
	public void CarToCharacter()
	{
		animation.Play( "CarToCharacter" );
	}
}
