/*
 * Shows one level entry in the challenge list. On enable it reads the level's unlock state, star
 * count and best time from Data, and shows either the play button or the unlock button. Unlock
 * spends unlockPrice coins, marks the level unlocked and reruns OnEnable to refresh the view.
 * OnPlay stores the chosen level and moves to character selection.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour 
{
	public int levelIndex;
	public int unlockPrice;
	
	public UILabel priceLabel;
	public UILabel bestTimeLabel;
	
	public GameObject playButton;
	public GameObject unlockButton;
	
	public GameObject goldStar;
	public GameObject silverStar;
	public GameObject bronzeStar;
	
	void OnEnable()
	{
		if( Data.Self.GetLevelUnlocked( levelIndex ) )
		{
			playButton.SetActive( true );
			unlockButton.SetActive( false );
		}
		else
		{
			playButton.SetActive( false );
			unlockButton.SetActive( true );
		}
		
		// Exactly one star object shows for 1, 2 or 3 stars, and any other count, such as 0, shows
		// none.
		int starCount = Data.Self.GetLevelStar( levelIndex );

		goldStar.SetActive ( starCount == 3 );
		silverStar.SetActive( starCount == 2 );
		bronzeStar.SetActive( starCount == 1 );
		
		bestTimeLabel.text = TimeToString( Data.Self.GetLevelBestTime( levelIndex ) );
		
		priceLabel.text = "" + unlockPrice;
	}
	
	public virtual void OnPlay()
	{
		if( Data.Self.GetLevelUnlocked( levelIndex ) )
		{
			Data.Self.CurrentChallenageLevel = levelIndex;
			UIManager.self.ChallengeToCharacter();
		}
	}
	
	public void Unlock()
	{
		if( Data.Self.CurrentCoin >= unlockPrice )
		{
			Data.Self.CurrentCoin -= unlockPrice;
			Data.Self.SetLevelUnlocked( levelIndex, true );
			// Calling OnEnable again redraws the entry, so the play button replaces the unlock
			// button at once.
			OnEnable();
		}
		else
		{
			MoreMoneyPanel.self.ShowDialog();
		}
	}
	
	string TimeToString( float seconds )
	{
		// A best time of 0 shows as dashes.
		if( seconds == 0.0f )
			return "--:--:--";
		
		return string.Format( "{0:D2}:{1:D2}:{2:D2}", (int)(seconds / 3600), (int)( ( seconds % 3600 ) / 60 ), (int)( seconds % 60 ) );
	}
}
