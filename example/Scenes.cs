// The game's two scenes, built as Unity's scene files would build them: each object by the name
// the scripts look for, with every public field that the scripts read wired up. The tests build
// their scenes with this same code.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register ()
	{
		Engine.AddScene ("SplashScene", BuildSplashScene);
		Engine.AddScene ("GameScene", BuildGameScene);
	}

	static GameObject Make (string name, GameObject parent, bool active = true)
	{
		GameObject g = new GameObject (name);
		g.transform.parent = parent?.transform;
		g.SetActive (active);
		return g;
	}

	static Text MakeText (string name, GameObject parent, string text = "")
	{
		Text t = Make (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	/// <summary>The menu: settings, the launcher that finds a match, best scores and ads.</summary>
	static void BuildSplashScene ()
	{
		GameObject settings = Make ("Settings", null);
		SettingsHandler handler = settings.AddComponent<SettingsHandler> ();
		handler.settingsPanel = Make ("SettingsPanel", settings, false);
		ToggleGroup gameType = handler.settingsPanel.AddComponent<ToggleGroup> ();
		handler.gtSinglePlayerToggle = Make ("SinglePlayerToggle", handler.settingsPanel).AddComponent<Toggle> ();
		handler.gtSinglePlayerToggle.group = gameType;
		handler.gtMultiPlayerToggle = Make ("MultiPlayerToggle", handler.settingsPanel).AddComponent<Toggle> ();
		handler.gtMultiPlayerToggle.group = gameType;
		handler._inputField = Make ("NameInput", handler.settingsPanel).AddComponent<InputField> ();

		GameObject launcher = Make ("Launcher", null);
		NetworkManager network = launcher.AddComponent<NetworkManager> ();
		network.controlPanel = Make ("ControlPanel", launcher);
		network.progressLabel = MakeText ("ProgressLabel", launcher, "Connecting...").gameObject;
		Make ("Spinner", network.progressLabel).AddComponent<RotateForever> ();
		MakeManagers ();
	}

	/// <summary>The board with its status panel, the two players' names, flags and turns, and the toasts.</summary>
	static void BuildGameScene ()
	{
		GameObject canvas = Make ("Canvas", null);
		GameController game = canvas.AddComponent<GameController> ();
		game.board = new GameObject ("Board");
		game.board.AddComponent<RectTransform> ().sizeDelta = new Vector2 (600, 600);
		game.board.transform.parent = canvas.transform;
		game.board.AddComponent<GridLayoutGroup> ();
		// The cell prefab sits under an inactive object, out of the game's sight; its clones are active.
		game.cell = Make ("Cell", Make ("Prefabs", null, false));
		game.cell.AddComponent<Image> ();

		game.gameStatusPanel = Make ("StatusPanel", canvas, false);
		game.gameStatusText = MakeText ("StatusText", game.gameStatusPanel);
		game.gameStatusDescription = MakeText ("StatusDescription", game.gameStatusPanel);
		game.textGameCompletedIn = MakeText ("CompletedIn", game.gameStatusPanel).gameObject;
		game.statusPanelCloseGameButton = Make ("CloseGameButton", game.gameStatusPanel);
		game.restartButton = Make ("RestartButton", canvas);
		game.currentMovesText = MakeText ("CurrentMoves", canvas);
		game.totalMovesText = MakeText ("TotalMoves", canvas);

		game.player1Name = MakeText ("Player1Name", canvas);
		game.player2Name = MakeText ("Player2Name", canvas);
		game.player1FlagImage = Make ("Player1Flag", canvas, false).AddComponent<Image> ();
		game.player2FlagImage = Make ("Player2Flag", canvas, false).AddComponent<Image> ();
		game.player1TurnHolder = Make ("Player1TurnHolder", canvas);
		game.player2TurnHolder = Make ("Player2TurnHolder", canvas);
		game.player1TurnIndicator = Make ("Player1TurnIndicator", game.player1TurnHolder);
		game.player2TurnIndicator = Make ("Player2TurnIndicator", game.player2TurnHolder);
		// Blank placeholders for the flag art, in the order of GameController's country codes.
		game.playerFlag = new Sprite[61];
		for (int i = 0; i < game.playerFlag.Length; i++)
			game.playerFlag [i] = new Sprite { name = "Flag" + i };

		game.waitPanel = Make ("WaitPanel", canvas, false);
		game.opponentSameColorToastPanel = Make ("SameColorToast", canvas, false);
		game.opponentTurnToastPanel = Make ("OpponentTurnToast", canvas, false);
		Make ("GameNetworkManager", null).AddComponent<GameNetworkManager> ();
		MakeManagers ();
	}

	static void MakeManagers ()
	{
		Make ("Prefs", null).AddComponent<PrefsManager> ();
		Make ("Ads", null).AddComponent<RevMobAdManager> ();
	}
}
