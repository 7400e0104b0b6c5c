/*
 * Loads the saved player name into the input field, the Photon nickname and Config, and keeps the
 * game-type toggles in step with Config.GAME_TYPE.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsHandler : MonoBehaviour
{	
	private static string playerNamePrefsKey = "PlayerName";
	public Toggle gtSinglePlayerToggle;
	public Toggle gtMultiPlayerToggle;
	public GameObject settingsPanel;

	public InputField _inputField;

	// Use this for initialization
	void Start ()
	{
		// With no input field or no saved key, the empty string becomes the Photon and Config
		// name.
		string defaultName = string.Empty;
		if (_inputField != null) {
			if (PlayerPrefs.HasKey (playerNamePrefsKey)) {
				defaultName = PlayerPrefs.GetString (playerNamePrefsKey);
				_inputField.text = defaultName;
			}
		}
		PhotonNetwork.playerName = defaultName;
		Config.PlayerName = defaultName;

		// Values other than 1 and 2 leave GAME_TYPE unchanged.
		MyListener (Config.GAME_TYPE);
		if (Config.GAME_TYPE == Config.GAME_SINGLE_PLAYER)
			gtSinglePlayerToggle.isOn = true;

		if (Config.GAME_TYPE == Config.GAME_MULTI_PLAYER)
			gtMultiPlayerToggle.isOn = true;

		// Listeners are added after the toggles are set, so the initial setting does not invoke
		// them; switching a toggle off is ignored.
		gtSinglePlayerToggle.onValueChanged.AddListener (val => {
			if (val == true) {				
				MyListener (Config.GAME_SINGLE_PLAYER);}
			return;
		});
		gtMultiPlayerToggle.onValueChanged.AddListener	(val => {
			if (val == true) {				
				MyListener (Config.GAME_MULTI_PLAYER);}
			return;
		});		
	}

	/// <summary>
	/// Writes the typed name to Photon, Config and PlayerPrefs so Start restores it next time.
	/// </summary>
	public void SetPlayerName ()
	{
		var name = _inputField.text;
		PhotonNetwork.playerName = name + "";
		Config.PlayerName = name + "";
		PlayerPrefs.SetString (playerNamePrefsKey, name);		
	}

	public void MyListener (int val)
	{		
		if (val == 1)
			Config.GAME_TYPE = Config.GAME_SINGLE_PLAYER;
		if (val == 2)
			Config.GAME_TYPE = Config.GAME_MULTI_PLAYER;
	}

	public void ShowHideSettingsPanel ()
	{
		settingsPanel.SetActive (!settingsPanel.activeSelf);
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
