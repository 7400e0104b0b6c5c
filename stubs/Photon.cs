// Stand-in for Photon PUN and Photon's cloud, which can't be had here: matchmaking inside this one
// process, with PhotonCloud playing the other player's part for the example and the tests. Only the
// members the scripts, the example and the tests call.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	/// <summary>A script that Photon's callbacks reach.</summary>
	public class PunBehaviour : MonoBehaviour
	{
		public PhotonView photonView { get; } = new PhotonView ();

		public virtual void OnConnectedToMaster ()
		{
		}

		public virtual void OnDisconnectedFromPhoton ()
		{
		}

		public virtual void OnPhotonRandomJoinFailed (object[] codeAndMsg)
		{
		}

		public virtual void OnJoinedRoom ()
		{
		}

		public virtual void OnPhotonPlayerConnected (PhotonPlayer newPlayer)
		{
		}

		public virtual void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer)
		{
		}
	}
}

public enum PhotonLogLevel
{
	ErrorsOnly
}

public enum PhotonTargets
{
	Others,
	MasterClient
}

public class PunRPC : Attribute
{
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class Room
{
	public string Name;
	/// <summary>The scene its master client loaded.</summary>
	internal string level;
}

public class PhotonPlayer
{
	public int ID;
	public string NickName;

	public PhotonPlayer (int id, string nickName)
	{
		ID = id;
		NickName = nickName;
	}
}

/// <summary>The other device is not here, so a call to it is printed.</summary>
public class PhotonView
{
	public void RPC (string methodName, PhotonTargets target, params object[] parameters)
	{
		Console.WriteLine ("RPC " + methodName + " to " + target + ": " + string.Join (" ", parameters));
	}
}

public static class PhotonNetwork
{
	public static string playerName = string.Empty;
	public static PhotonLogLevel logLevel;
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;

	public static bool connected { get; internal set; }

	public static Room room { get; internal set; }

	public static bool isMasterClient { get; internal set; }

	public static bool isNonMasterClientInRoom => room != null && !isMasterClient;

	/// <summary>Reaching the master server takes a second, unless the connection drops first.</summary>
	public static void ConnectUsingSettings (string gameVersion)
	{
		PhotonCloud.connecting = true;
		Engine.All<Photon.PunBehaviour> () [0].StartCoroutine (Connecting ());
	}

	static IEnumerator Connecting ()
	{
		yield return new WaitForSeconds (1f);
		if (PhotonCloud.connecting) {
			connected = true;
			PhotonCloud.Raise (b => b.OnConnectedToMaster ());
		}
	}

	/// <summary>
	/// Joins the room another player has open, as the second player; with automaticallySyncScene the
	/// master's scene is loaded.
	/// </summary>
	public static void JoinRandomRoom ()
	{
		if (PhotonCloud.openRoom == null) {
			PhotonCloud.Raise (b => b.OnPhotonRandomJoinFailed (new object[] { 32760, "No match found" }));
			return;
		}
		room = PhotonCloud.openRoom;
		PhotonCloud.openRoom = null;
		isMasterClient = false;
		if (automaticallySyncScene)
			LoadLevel (room.level);
		PhotonCloud.Raise (b => b.OnJoinedRoom ());
	}

	public static void CreateRoom (string roomName, RoomOptions options, object typedLobby)
	{
		room = new Room { Name = roomName ?? Guid.NewGuid ().ToString () };
		isMasterClient = true;
		PhotonCloud.Raise (b => b.OnJoinedRoom ());
	}

	public static void LoadLevel (string levelName)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (levelName);
	}

	public static void LeaveRoom ()
	{
		room = null;
		isMasterClient = false;
	}
}

/// <summary>The other player's part, played by the example or a test.</summary>
public static class PhotonCloud
{
	internal static Room openRoom;
	internal static bool connecting;

	/// <summary>Another player has a room open for this client to join, with that scene loaded.</summary>
	public static void OpenRoom (string name, string level)
	{
		openRoom = new Room { Name = name, level = level };
	}

	/// <summary>A player joins this client's room.</summary>
	public static void Join (string nickName)
	{
		Raise (b => b.OnPhotonPlayerConnected (new PhotonPlayer (2, nickName)));
	}

	/// <summary>The other player's RPC arrives: the [PunRPC] method of that name is invoked.</summary>
	public static void Receive (string methodName, params object[] parameters)
	{
		foreach (Photon.PunBehaviour b in Engine.All<Photon.PunBehaviour> ()) {
			MethodInfo method = b.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method?.GetCustomAttribute<PunRPC> () != null)
				Engine.Call (() => method.Invoke (b, parameters));
		}
	}

	public static void Leave ()
	{
		Raise (b => b.OnPhotonPlayerDisconnected (new PhotonPlayer (PhotonNetwork.isMasterClient ? 2 : 1, string.Empty)));
	}

	/// <summary>The connection is lost, with the room and any room on offer.</summary>
	public static void Drop ()
	{
		PhotonNetwork.LeaveRoom ();
		PhotonNetwork.connected = false;
		connecting = false;
		openRoom = null;
		Raise (b => b.OnDisconnectedFromPhoton ());
	}

	internal static void Raise (Action<Photon.PunBehaviour> callback)
	{
		foreach (Photon.PunBehaviour b in Engine.All<Photon.PunBehaviour> ())
			Engine.Call (() => callback (b));
	}
}
