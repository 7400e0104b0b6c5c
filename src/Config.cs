using UnityEngine;

/// <summary>
/// Settings of the game and the state of the current match, shared by every script.
/// </summary>
public static class Config
{
	public const int GAME_SINGLE_PLAYER = 1;

	public const int GAME_MULTI_PLAYER = 2;

	public static int GAME_TYPE = GAME_SINGLE_PLAYER;

	/// <summary>
	/// Cells along each side of the square board.
	/// </summary>
	public static int matrixSize = 12;

	/// <summary>
	/// The single player's move limit: 26 easy, 32 medium, 45 hard.
	/// </summary>
	public static int NUMBER_OF_MOVES = 26;

	public static Color[] CELL_COLOR = {
		new Color (0.91f, 0.3f, 0.24f),
		new Color (0.18f, 0.8f, 0.44f),
		new Color (0.2f, 0.6f, 0.86f),
		new Color (0.95f, 0.77f, 0.06f),
		new Color (0.61f, 0.35f, 0.71f),
		new Color (0.9f, 0.49f, 0.13f)
	};

	public static bool ENABLE_DIAGONAL_MATCHING = false;

	public static string PlayerName = string.Empty;

	public static string OtherPlayerName = string.Empty;

	/// <summary>
	/// "EX" is the code of the fallback flag.
	/// </summary>
	public static string PlayerCountryCode = "EX";

	public static string OtherPlayerCountryCode = "EX";

	/// <summary>
	/// 1 for the client already in the room, which moves first; the joiner learns its id from the
	/// "ID" message.
	/// </summary>
	public static int MY_NETWORK_ID = 1;

	public static bool MY_TURN = true;

	public static bool GAME_IN_PROGRESS = true;

	public static bool NetworkPlayerConnected = false;

	/// <summary>
	/// Seconds spent waiting for an opponent.
	/// </summary>
	public static float waitTime = 0f;

	public static int GetRandomColor ()
	{
		return Random.Range (0, CELL_COLOR.Length);
	}

	/// <summary>
	/// Puts every per-match value back to its start value; the player's own choices stay.
	/// </summary>
	public static void ResetOriginalValues ()
	{
		MY_NETWORK_ID = 1;
		MY_TURN = true;
		GAME_IN_PROGRESS = true;
		NetworkPlayerConnected = false;
		waitTime = 0f;
		OtherPlayerName = string.Empty;
		OtherPlayerCountryCode = "EX";
		GameController.OTHER_HUMAN_CELL_COUNT = 0;
		GameController.MY_OWN_CELL = 0;
	}
}
