using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkManager : Photon.PunBehaviour
{	
	#region Public Variables

	/// <summary>
	/// The PUN UI Logging level.
	/// </summary>
	public PhotonLogLevel logLevel;

	/// <summary>
	/// The UI Panel to let the user enter name, Connect and play
	/// </summary>
	[Tooltip ("The Ui Panel to let the user enter name, Connect and play")]
	public GameObject controlPanel;

	/// <summary>
	/// The UI Label to inform the user that the connection is in progress
	/// </summary>
	[Tooltip ("The Ui Label to inform the user that the connection is in progress")]
	public GameObject progressLabel;

	/// <summary>
	/// Set only by Connect, so OnConnectedToMaster joins a room only after the player asked to
	/// play.
	/// </summary>
	bool isConnecting;

	/// <summary>
	/// The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created
	/// </summary>
	[Tooltip ("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
	public byte MaxPlayersPerRoom = 2;

	#endregion
	#region Private Variables

	/// <summary>
	/// Only clients sharing this version string are matched together by Photon.
	/// </summary>
	string _gameVersion = "1";

	#endregion

	#region MonoBehaviour CallBacks

	void Awake ()
	{
		PhotonNetwork.logLevel = logLevel;
		// With no lobby, JoinRandomRoom is called straight from the master server.
		PhotonNetwork.autoJoinLobby = false;
		// Lets the master client's LoadLevel move every client in the room to the same scene.
		PhotonNetwork.automaticallySyncScene = true;
	}

	/// <summary>
	/// MonoBehaviour method called on GameObject by Unity during early initialization phase.
	/// </summary>
	void Start ()
	{
		progressLabel.SetActive (false);
		controlPanel.SetActive (true);
	}

	void Update ()
	{
	}

	#endregion
	#region Public Methods

	/// <summary>
	/// Start the connection process.
	/// - If already connected, we attempt joining a random room
	/// - if not yet connected, Connect this application instance to Photon Cloud Network
	/// </summary>
	public void Connect ()
	{		
		isConnecting = true;
		progressLabel.SetActive (true);
		controlPanel.SetActive (false);

		// When already connected no master callback will fire, so the room is joined directly.
		if (PhotonNetwork.connected) {			
			PhotonNetwork.JoinRandomRoom ();
		} else {			
			PhotonNetwork.ConnectUsingSettings (_gameVersion);
		}
	}

	#endregion
	#region Photon.PunBehaviour CallBacks

	public override void OnConnectedToMaster ()
	{		
		Debug.Log ("DemoAnimator/Launcher: OnConnectedToMaster() was called by PUN");

		if (isConnecting) {			
			PhotonNetwork.JoinRandomRoom ();
		}
	}

	public override void OnDisconnectedFromPhoton ()
	{
		Debug.Log ("DemoAnimator/Launcher: OnDisconnectedFromPhoton() was called by PUN");
		progressLabel.SetActive (false);
		controlPanel.SetActive (true);

		Debug.Log ("======================================================================");
		Debug.Log ("=================== Disconnected from Photon =========================");
		Debug.Log ("======================================================================");
	}

	public override void OnPhotonRandomJoinFailed (object[] codeAndMsg)
	{		
		Debug.Log ("DemoAnimator/Launcher:OnPhotonRandomJoinFailed() was called by PUN. No random room available." +
		" So, we create one.\n Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = MaxPlayersPerRoom}, null);");		

		// #Critical: we failed to join a random room, maybe none exists or they are all full. No worries, we create a new room.
		RoomOptions options = new RoomOptions ();
		// With no free room, a new unnamed room capped at two players is created, and it waits for
		// the next random joiner.
		options.MaxPlayers = MaxPlayersPerRoom;			
		PhotonNetwork.CreateRoom (null, options, null);
	}


	public override void OnJoinedRoom ()
	{				
		Debug.Log ("DemoAnimator/Launcher: OnJoinedRoom() called by PUN. Now this client is in a room.");
		Debug.Log ("Room Joined by the player = " + PhotonNetwork.room.Name);		

		// Only the room's creator loads the scene; automaticallySyncScene has already brought the
		// joiner to the same scene.
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.LoadLevel ("GameScene");
		}
	}

	#endregion
}
