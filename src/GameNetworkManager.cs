/*
 * Relays game state between the two players of a Photon room over one RPC, SendValueToOtherPlayer,
 * whose argument is comma-separated text with a tag in its first field. Each Send method builds
 * one such message and routes it by role: the master client targets Others and a non-master client
 * targets MasterClient, so in a two-player room either side reaches the single opponent. When the
 * opponent joins, OnPhotonPlayerConnected sends id, board, name, acknowledgement and country code.
 * The receiving RPC dispatches on the tag, writing shared static Config fields and calling the
 * GameController found on the "Canvas" object.
 */
using Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameNetworkManager : PunBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static GameNetworkManager instance;

	/// <summary>
	/// Called when [left room].
	/// </summary>
	public void OnLeftRoom ()
	{
	}
		
	/// <summary>
	/// Raised on the client already in the room when the other player enters; the message order
	/// below is the order the opponent receives them.
	/// </summary>
	public override void OnPhotonPlayerConnected (PhotonPlayer other)
	{		
		// Mirrors the flag the opponent sets when the NPCA message below arrives.
		Config.NetworkPlayerConnected = true;
		SendOpponentId (other.ID);
		// Sends this client's current board so the joining player rebuilds the same grid.
		SendMatrix ();
		SendMyNameToOpponent ();
		SendPlayerConnectionAcknowledgement ();
		// Only the master sends this; a non-master uses SendCountryCodeToMaster instead.
		SendCountryCodeToNonMaster (Config.PlayerCountryCode);

		Config.OtherPlayerName = other.NickName;
		GameObject.Find ("Canvas").GetComponent<GameController> ().SetPlayerNames ();

		if (PhotonNetwork.isMasterClient) {
			Debug.Log ("OnPhotonPlayerConnected isMasterClient " + PhotonNetwork.isMasterClient);			
		}
	}

	/// <summary>
	/// Only logs; no game state or panel changes here when the opponent drops.
	/// </summary>
	public override void OnPhotonPlayerDisconnected (PhotonPlayer other)
	{
		Debug.Log ("=================================================================");
		Debug.Log ("============ OnPhotonPlayerDisconnected Called Now ==============");
		Debug.Log ("=================================================================");

		if (PhotonNetwork.isMasterClient) {
			Debug.Log ("Non-Master Client left the room");
			Debug.Log ("OnPhotonPlayerDisonnected isMasterClient " + PhotonNetwork.isMasterClient);			
		}

		if (PhotonNetwork.isNonMasterClientInRoom) {			
			Debug.Log ("Master Client left the room");
		}
	}

	/// <summary>
	/// If this client is in neither role, for example not in a room, nothing is sent.
	/// </summary>
	public void SendOpponentId (int id)
	{
		string message = "ID," + id;
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.Others, message);
		}
		if (PhotonNetwork.isNonMasterClientInRoom) {			
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.MasterClient, message);
		}
	}

	public void SendMyNameToOpponent ()
	{
		string message = "OPN," + PhotonNetwork.playerName;
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.Others, message);
		}
		if (PhotonNetwork.isNonMasterClientInRoom) {			
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.MasterClient, message);
		}
	}

	public void SendPlayerConnectionAcknowledgement ()
	{
		string message = "NPCA";
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.Others, message);
		}
		if (PhotonNetwork.isNonMasterClientInRoom) {			
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.MasterClient, message);
		}
	}

	/// <summary>
	/// Example: root "B", colour 3 and 12 cells gives "MOV,B,3,12"; the receiver maps "T" to cell 0
	/// and "B" to the last cell.
	/// </summary>
	public void SendMoves (string root, int col, int otherHumanCells)
	{
		//MOV <Start-Cell-Position: TOP||Bottom> <Color-Cell-Clicked-On>
		string message = "MOV," + root + "," + col + "," + otherHumanCells;
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.Others, message);
		}
		if (PhotonNetwork.isNonMasterClientInRoom) {			
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.MasterClient, message);
		}
	}

	public void SendCountryCodeToMaster (string countryCode)
	{				
		string message = "CCNM," + countryCode;		//CCNM = Country Code Non-Master
		if (PhotonNetwork.isNonMasterClientInRoom) {			
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.MasterClient, message);
		}
	}

	public void SendCountryCodeToNonMaster (string countryCode)
	{		
		string message = "CCM," + countryCode;		//CCM = Country Code Master
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.Others, message);
		}
	}

	public void SendMatrix ()
	{				
		// The matrix string is sent exactly as MatrixToString returns it, with no tag added here.
		string matrixString = GameObject.Find ("Canvas").GetComponent<GameController> ().MatrixToString (GameController.m.AllCells);

		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.Others, matrixString);
		}
		if (PhotonNetwork.isNonMasterClientInRoom) {			
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.MasterClient, matrixString);
		}
	}

	public void SendRoomLeavingInfo ()
	{
		string message = "PRLI";
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.Others, message);
		}
		if (PhotonNetwork.isNonMasterClientInRoom) {			
			photonView.RPC ("SendValueToOtherPlayer", PhotonTargets.MasterClient, message);
		}
	}

	/// <summary>
	/// Tags are compared one after another in separate if blocks, not else-if, so a message runs
	/// every branch whose tag matches its first field.
	/// </summary>
	[PunRPC]
	void SendValueToOtherPlayer (string message)
	{
		if (message == null) {
			return;
		}

		// Only the field after the tag is used, so a name or country code containing a comma
		// arrives cut at that comma.
		string[] MESSAGE = message.Split (',');

		if (string.Compare ("MOV", MESSAGE [0], System.StringComparison.Ordinal) == 0) {

			int moveColor;
			int otherCellCount;
			// Malformed moves are dropped silently; "MOV,T,x,5" fails the colour parse and returns
			// before any state changes.
			if (MESSAGE.Length < 4 || !int.TryParse (MESSAGE [2], out moveColor) || !int.TryParse (MESSAGE [3], out otherCellCount)) {
				return;
			}

			// Any root other than "B" leaves index 0; with a 100-cell board "B" gives 99.
			int cPos = 0;
			if (string.Compare ("T", MESSAGE [1], System.StringComparison.Ordinal) == 0) {
				cPos = 0;
			}
			if (string.Compare ("B", MESSAGE [1], System.StringComparison.Ordinal) == 0) {
				cPos = GameController.m.AllCells.Count - 1;		//BOTTOM PLAYER INDEX
			}

			// Stored before the fill and result check run for this move.
			GameController.OTHER_HUMAN_CELL_COUNT = otherCellCount;
			GameObject.Find ("Canvas").GetComponent<GameController> ().HandleMyCellFilling (cPos, moveColor);
			GameObject.Find ("Canvas").GetComponent<GameController> ().GetDecisionForResult ();

			// After applying the opponent's move, the turn passes back to this player.
			Config.MY_TURN = true;
			GameObject.Find ("Canvas").GetComponent<GameController> ().SetPlayerTurn ();
		}

		if (string.Compare ("ID", MESSAGE [0], System.StringComparison.Ordinal) == 0) {
			int networkId;
			if (MESSAGE.Length < 2 || !int.TryParse (MESSAGE [1], out networkId)) {
				return;
			}
			// The receiver of ID is set to wait, so the player who sent it moves first.
			Config.MY_NETWORK_ID = networkId;
			Config.MY_TURN = false;
			Debug.Log ("My Network Id setted = " + Config.MY_NETWORK_ID);
		}

		if (string.Compare ("MID", MESSAGE [0], System.StringComparison.Ordinal) == 0) {
			// The whole original message, not the split fields, is passed to StringToMatrix, and
			// the new cells are spawned by a coroutine running on this component.
			GameController.m.AllCells.Clear ();
			GameController.m.AllCells = GameObject.Find ("Canvas").GetComponent<GameController> ().StringToMatrix (message);
			StartCoroutine (GameObject.Find ("Canvas").GetComponent<GameController> ().NetworkMatrixCellSpawn ());
		}

		if (string.Compare ("OPN", MESSAGE [0], System.StringComparison.Ordinal) == 0) {			
			if (MESSAGE.Length < 2) {
				return;
			}
			Config.OtherPlayerName = MESSAGE [1];
			GameObject.Find ("Canvas").GetComponent<GameController> ().SetPlayerNames ();
		}

		if (string.Compare ("NPCA", MESSAGE [0], System.StringComparison.Ordinal) == 0) {			
			Config.NetworkPlayerConnected = true;
		}

		if (string.Compare ("CCM", MESSAGE [0], System.StringComparison.Ordinal) == 0) {
			if (MESSAGE.Length < 2) {
				return;
			}
			Config.OtherPlayerCountryCode = MESSAGE [1];
			GameObject.Find ("Canvas").GetComponent<GameController> ().SetPlayerCountryFlags ();
		}

		// CCM and CCNM set the same field; they differ only in which side sent them.
		if (string.Compare ("CCNM", MESSAGE [0], System.StringComparison.Ordinal) == 0) {			
			if (MESSAGE.Length < 2) {
				return;
			}
			Config.OtherPlayerCountryCode = MESSAGE [1];
			GameObject.Find ("Canvas").GetComponent<GameController> ().SetPlayerCountryFlags ();
		}

		// The receiver of PRLI is shown the win panel with fixed text.
		if (string.Compare ("PRLI", MESSAGE [0], System.StringComparison.Ordinal) == 0) {
			
			GameObject.Find ("Canvas").GetComponent<GameController> ().gameStatusText.text = "Wel Done !!!";
			GameObject.Find ("Canvas").GetComponent<GameController> ().textGameCompletedIn.SetActive (false);
			GameObject.Find ("Canvas").GetComponent<GameController> ().gameStatusDescription.text = "Other Player \n Left the Game. \n You Won !!!";
			GameObject.Find ("Canvas").GetComponent<GameController> ().gameStatusPanel.SetActive (true);
		}
	}

	/// <summary>
	/// Sends no PRLI itself; the opponent sees the win panel only if SendRoomLeavingInfo is called.
	/// </summary>
	public void LeaveRoom ()
	{
		PhotonNetwork.LeaveRoom ();
	}

	// Use this for initialization
	void Start ()
	{
		instance = this;
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
