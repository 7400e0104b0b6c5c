using UnityEngine;

public class PrefsManager : MonoBehaviour
{	
	public static readonly string PLAYER_BEST_SCORE_EASY_MODE = "PLAYER_BEST_SCORE_EASY_MODE";
	public static readonly string PLAYER_BEST_SCORE_MEDIUM_MODE = "PLAYER_BEST_SCORE_MEDIUM_MODE";
	public static readonly string PLAYER_BEST_SCORE_HARD_MODE = "PLAYER_BEST_SCORE_HARD_MODE";
	public static readonly string PLAYER_NAME = "PLAYER_NAME";
	public static PrefsManager prefs;

	public static PrefsManager instance ()
	{
		// Lazy lookup of the scene instance; returns null, after logging, if none is active.
		if (!prefs) {
			prefs	  = FindObjectOfType (typeof(PrefsManager)) as PrefsManager;
			if (!prefs) {
				Debug.Log ("There should be atleast one active gameObject of type PrefsManager !!!");
			}
		}
		return prefs;
	}

	/// <summary>
	/// Sets the best score easy mode.
	/// </summary>
	/// <param name="currentScore">Current score.</param>
	public void SetBestScoreEasyMode (int currentScore)
	{
		int storedScore = GetBestScoreEasyMode ();
		// Lower scores are better; a result is saved only when it beats the stored value.
		if (currentScore < storedScore) {			
			PlayerPrefs.SetInt (PLAYER_BEST_SCORE_EASY_MODE, currentScore);
		}
	}

	/// <summary>
	/// Gets the best score easy mode.
	/// </summary>
	/// <returns>The best score easy mode.</returns>
	public int GetBestScoreEasyMode ()
	{
		// The default of 26 (32 medium, 45 hard) acts as the score to beat before any game has
		// been stored.
		return PlayerPrefs.GetInt (PLAYER_BEST_SCORE_EASY_MODE, 26);
	}

	/// <summary>
	/// Sets the best score medium mode.
	/// </summary>
	/// <param name="currentScore">Current score.</param>
	public void SetBestScoreMediumMode (int currentScore)
	{
		int storedScore = GetBestScoreMediumMode ();
		if (currentScore < storedScore) {			
			PlayerPrefs.SetInt (PLAYER_BEST_SCORE_MEDIUM_MODE, currentScore);
		}
	}

	/// <summary>
	/// Gets the best score medium mode.
	/// </summary>
	/// <returns>The best score medium mode.</returns>
	public int GetBestScoreMediumMode ()
	{
		return PlayerPrefs.GetInt (PLAYER_BEST_SCORE_MEDIUM_MODE, 32);
	}

	/// <summary>
	/// Sets the best score hard mode.
	/// </summary>
	/// <param name="currentScore">Current score.</param>
	public void SetBestScoreHardMode (int currentScore)
	{
		int storedScore = GetBestScoreHardMode ();
		if (currentScore < storedScore) {			
			PlayerPrefs.SetInt (PLAYER_BEST_SCORE_HARD_MODE, currentScore);
		}
	}

	/// <summary>
	/// Gets the best score hard mode.
	/// </summary>
	/// <returns>The best score hard mode.</returns>
	public int GetBestScoreHardMode ()
	{
		return PlayerPrefs.GetInt (PLAYER_BEST_SCORE_HARD_MODE, 45);
	}

	/// <summary>
	/// Gets the name of the player.
	/// </summary>
	/// <returns>The player name.</returns>
	public string GetPlayerName ()
	{		
		return PlayerPrefs.GetString (PLAYER_NAME, "Player");
	}

	/// <summary>
	/// Sets the name of the player.
	/// </summary>
	/// <param name="nameVal">Name value.</param>
	public void SetPlayerName (string nameVal)
	{				
		PlayerPrefs.SetString (PLAYER_NAME, nameVal);		
	}
}
