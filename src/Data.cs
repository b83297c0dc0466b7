/*
 * A singleton made on first access whose properties map straight onto PlayerPrefs keys, with no
 * cached copy, so every read goes back to the stored value. Unset int keys read as 0 and the
 * volume as 1. The per-index unlock, star and best-time keys are made by appending the number to a
 * fixed prefix, such as "CarUnlocked3" or "LevelStar2".
 */
using UnityEngine;

/// <summary>
/// The saved progress. Each value is read from and written to PlayerPrefs at once, under its own
/// key; car, character and level 0 are unlocked from the start.
/// </summary>
public class Data
{
	static Data self;
	
	/// <summary>
	/// Made on first use, which counts one more launch.
	/// </summary>
	public static Data Self
	{
		get
		{
			if( self == null )
			{
				self = new Data();
				// Reads the stored count, adds one and writes it back, so a stored 4 becomes 5; it
				// happens once per process, because self stays set afterwards.
				self.AppOpenTime += 1;
			}
			return self;
		}
	}
	
	// Not stored: true for each launch until UIManager has shown the start interstitial.
	public bool isOpenApp = true;
	
	/// <summary>
	/// GetInt without a default gives 0 for a key never set, so coins, scores, distances and the
	/// selected car and character all start at 0.
	/// </summary>
	public int CurrentCoin { get { return PlayerPrefs.GetInt( "CurrentCoin" ); } set { PlayerPrefs.SetInt( "CurrentCoin", value ); } }
	public int CurrentCar { get { return PlayerPrefs.GetInt( "CurrentCar" ); } set { PlayerPrefs.SetInt( "CurrentCar", value ); } }
	public int CurrentCharacter { get { return PlayerPrefs.GetInt( "CurrentCharacter" ); } set { PlayerPrefs.SetInt( "CurrentCharacter", value ); } }
	public int CurrentChallenageLevel { get { return PlayerPrefs.GetInt( "CurrentChallenageLevel" ); } set { PlayerPrefs.SetInt( "CurrentChallenageLevel", value ); } }
	public int GameMode { get { return PlayerPrefs.GetInt( "GameMode" ); } set { PlayerPrefs.SetInt( "GameMode", value ); } }
	public int MaxScore { get { return PlayerPrefs.GetInt( "MaxScore" ); } set { PlayerPrefs.SetInt( "MaxScore", value ); } }
	public int MaxDistance { get { return PlayerPrefs.GetInt( "MaxDistance" ); } set { PlayerPrefs.SetInt( "MaxDistance", value ); } }
	public int TotalDistance { get { return PlayerPrefs.GetInt( "TotalDistance" ); } set { PlayerPrefs.SetInt( "TotalDistance", value ); } }
	public int DestroyCar { get { return PlayerPrefs.GetInt( "DestroyCar" ); } set { PlayerPrefs.SetInt( "DestroyCar", value ); } }
	public int RemoveAdDay { get { return PlayerPrefs.GetInt( "RemoveAdDay" ); } set { PlayerPrefs.SetInt( "RemoveAdDay", value ); } }
	public int AppOpenTime { get { return PlayerPrefs.GetInt( "AppOpenTime" ); } set { PlayerPrefs.SetInt( "AppOpenTime", value ); } }
	
	/// <summary>
	/// Stored as 1 or 0; any other stored number reads as false.
	/// </summary>
	public bool IsTutorialComplete
	{
		get { return PlayerPrefs.GetInt( "IsTutorialComplete" ) == 1; }
		set { PlayerPrefs.SetInt( "IsTutorialComplete", value ? 1 : 0 ); }
	}
	
	/// <summary>
	/// Unlike the int values, an unset volume reads as 1.0, full volume.
	/// </summary>
	public float Volumn { get { return PlayerPrefs.GetFloat( "Volumn", 1.0f ); } set { PlayerPrefs.SetFloat( "Volumn", value ); } }
	
	public bool GetCarUnlocked( int index ) { return GetUnlocked( "CarUnlocked", index ); }
	public void SetCarUnlocked( int index, bool unlocked ) { SetUnlocked( "CarUnlocked", index, unlocked ); }
	public bool GetCharacterUnlocked( int index ) { return GetUnlocked( "CharacterUnlocked", index ); }
	public void SetCharacterUnlocked( int index, bool unlocked ) { SetUnlocked( "CharacterUnlocked", index, unlocked ); }
	public bool GetLevelUnlocked( int index ) { return GetUnlocked( "LevelUnlocked", index ); }
	public void SetLevelUnlocked( int index, bool unlocked ) { SetUnlocked( "LevelUnlocked", index, unlocked ); }
	
	// 0 means no stars and no best time yet.
	public int GetLevelStar( int level ) { return PlayerPrefs.GetInt( "LevelStar" + level ); }
	/// <summary>
	/// Each level has its own key, "LevelStar" followed by the number; the same holds for
	/// "LevelBestTime".
	/// </summary>
	public void SetLevelStar( int level, int star ) { PlayerPrefs.SetInt( "LevelStar" + level, star ); }
	public int GetLevelBestTime( int level ) { return PlayerPrefs.GetInt( "LevelBestTime" + level ); }
	public void SetLevelBestTime( int level, int time ) { PlayerPrefs.SetInt( "LevelBestTime" + level, time ); }
	
	/// <summary>
	/// The default is 1 only for index 0, so index 0 reads as unlocked until a 0 is written for it,
	/// while index 2 reads as locked until a 1 is written under "CarUnlocked2" or the like.
	/// </summary>
	bool GetUnlocked( string key, int index )
	{
		return PlayerPrefs.GetInt( key + index, index == 0 ? 1 : 0 ) == 1;
	}
	
	void SetUnlocked( string key, int index, bool unlocked )
	{
		PlayerPrefs.SetInt( key + index, unlocked ? 1 : 0 );
	}
}
