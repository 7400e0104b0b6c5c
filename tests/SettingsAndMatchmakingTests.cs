/*
 * Drives the splash scene through simulated play. The stored player name flows into the settings
 * field and the network name, and the toggles write the game type into Config. Connecting either
 * creates a room or joins an open one, and then the game scene loads. Dropped connections and the
 * connecting spinner are checked by advancing simulated time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsAndMatchmakingTests : GameTest
{
	[Fact]
	public void StoredNameComesBackAndSetPlayerNameStoresIt ()
	{
		// Set before the scene loads, so the settings component can read it at start-up.
		PlayerPrefs.SetString ("PlayerName", "Ann");
		Load ("SplashScene");
		SettingsHandler settings = GameObject.Find ("Settings").GetComponent<SettingsHandler> ();
		Assert.Equal ("Ann", settings._inputField.text);
		Assert.Equal ("Ann", PhotonNetwork.playerName);
		Assert.Equal ("Ann", Config.PlayerName);

		settings._inputField.text = "Bob";
		settings.SetPlayerName ();
		Assert.Equal ("Bob", PlayerPrefs.GetString ("PlayerName"));
		Assert.Equal ("Bob", PhotonNetwork.playerName);
	}

	[Fact]
	public void TogglesSetTheGameTypeAndThePanelShowsAndHides ()
	{
		Load ("SplashScene");
		SettingsHandler settings = GameObject.Find ("Settings").GetComponent<SettingsHandler> ();
		Assert.False (Active ("SettingsPanel"));
		settings.ShowHideSettingsPanel ();
		Assert.True (Active ("SettingsPanel"));

		GameObject.Find ("MultiPlayerToggle").GetComponent<Toggle> ().isOn = true;
		Assert.Equal (Config.GAME_MULTI_PLAYER, Config.GAME_TYPE);
		GameObject.Find ("SinglePlayerToggle").GetComponent<Toggle> ().isOn = true;
		Assert.Equal (Config.GAME_SINGLE_PLAYER, Config.GAME_TYPE);

		settings.ShowHideSettingsPanel ();
		Assert.False (Active ("SettingsPanel"));
	}

	[Fact]
	public void ConnectWithNoOpenRoomCreatesOneAsMaster ()
	{
		Connect ();
		Assert.Equal ("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.True (PhotonNetwork.isMasterClient);
	}

	[Fact]
	public void ConnectWithARoomOpenJoinsItAsTheOtherPlayer ()
	{
		// With a room already open, connecting joins it instead of creating one, so this client is
		// not the master.
		PhotonCloud.OpenRoom ("Bobs", "GameScene");
		Connect ();
		Assert.Equal ("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.Equal ("Bobs", PhotonNetwork.room.Name);
		Assert.True (PhotonNetwork.isNonMasterClientInRoom);
	}

	[Fact]
	public void LostConnectionBringsThePanelsBack ()
	{
		Load ("SplashScene");
		GameObject.Find ("Launcher").GetComponent<NetworkManager> ().Connect ();
		Assert.False (Active ("ControlPanel"));
		// Losing the link must bring the control panel back and hide the progress label, and
		// running a further 1.1 seconds must not hide the panel again.
		PhotonCloud.Drop ();
		Assert.True (Active ("ControlPanel"));
		Assert.False (Active ("ProgressLabel"));
		Engine.Run (1.1f);
		Assert.True (Active ("ControlPanel"));
	}

	[Fact]
	public void SpinnerTurnsBy75DegreesInTheSecondOfConnecting ()
	{
		Load ("SplashScene");
		GameObject.Find ("Launcher").GetComponent<NetworkManager> ().Connect ();
		Engine.Run (1f);
		Assert.Equal (-75f, GameObject.Find ("Spinner").transform.eulerAngles.z, 3);
	}
}
