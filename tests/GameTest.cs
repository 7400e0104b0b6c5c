using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from no room, Config reset and PlayerPrefs cleared, with what the game prints
/// captured, and drives the scenes that the example builds through the stand-in's frame loop.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter printed = new StringWriter ();
	readonly TextWriter console = Console.Out;

	protected GameTest ()
	{
		Scenes.Register ();
		PhotonCloud.Drop ();
		Config.ResetOriginalValues ();
		Config.GAME_TYPE = Config.GAME_SINGLE_PLAYER;
		Config.matrixSize = 12;
		Config.NUMBER_OF_MOVES = 26;
		Config.ENABLE_DIAGONAL_MATCHING = false;
		PlayerPrefs.DeleteAll ();
		Console.SetOut (printed);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
	}

	protected string Printed => printed.ToString ();

	protected static GameController Game => GameObject.Find ("Canvas").GetComponent<GameController> ();

	protected static void Load (string scene)
	{
		SceneManager.LoadScene (scene);
		Engine.Frame ();
	}

	/// <summary>Loads GameScene on a board of the given colours, its cells drawn.</summary>
	protected static void LoadBoard (params int[] colours)
	{
		Config.matrixSize = (int)Math.Sqrt (colours.Length);
		Load ("GameScene");
		Engine.Run (0.2f);
		for (int i = 0; i < colours.Length; i++)
			GameController.m.AllCells [i].col = colours [i];
	}

	protected static int[] Colours => GameController.m.AllCells.Select (c => c.col).ToArray ();

	/// <summary>This client makes a room from the menu and a player called Bob joins it.</summary>
	protected static void HostMatch (params int[] colours)
	{
		Config.GAME_TYPE = Config.GAME_MULTI_PLAYER;
		Config.matrixSize = (int)Math.Sqrt (colours.Length);
		Connect ();
		for (int i = 0; i < colours.Length; i++)
			GameController.m.AllCells [i].col = colours [i];
		PhotonCloud.Join ("Bob");
		Engine.Run (0.4f);
	}

	/// <summary>This client joins the room another player has open.</summary>
	protected static void JoinMatch ()
	{
		Config.GAME_TYPE = Config.GAME_MULTI_PLAYER;
		PhotonCloud.OpenRoom ("Anns", "GameScene");
		Connect ();
	}

	/// <summary>Presses the menu's connect button and waits the second that connecting takes.</summary>
	protected static void Connect ()
	{
		Load ("SplashScene");
		GameObject.Find ("Launcher").GetComponent<NetworkManager> ().Connect ();
		Engine.Run (1.1f);
	}

	protected static void Receive (string message)
	{
		PhotonCloud.Receive ("SendValueToOtherPlayer", message);
	}

	protected static bool Active (string name) => GameObject.Find (name) != null;

	protected static string Text (string name) => GameObject.Find (name).GetComponent<UnityEngine.UI.Text> ().text;
}
