/*
 * Runs one color-flood board scene in single-player or two-player network mode. Start builds the
 * shared Matrix from Config, sizes the grid, and spawns one tinted object per cell. Each color
 * button then reaches ChooseColor, which routes to the single-player or multiplayer handler to
 * flood from a root cell, recolor the board and check for the end. In multiplayer the board stays
 * hidden behind a wait panel until a peer connects or 15 seconds pass, and each move is sent to
 * the network manager before the turn flips. Much of the state lives in static Config fields and
 * the static matrix m.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public GameObject board;

	public GameObject cell;

	public GameObject gameStatusPanel;

	public GameObject restartButton;

	public GameObject textGameCompletedIn;

	public GameObject statusPanelCloseGameButton;

	public Text gameStatusText;

	public Text gameStatusDescription;

	public Text totalMovesText;

	public Text currentMovesText;

	public Sprite[] playerFlag;

	/// <summary>
	/// Maps a two-letter country code to a flag sprite; filled in Start from fixed positions in
	/// playerFlag.
	/// </summary>
	private Dictionary<string, Sprite> playerCountry = new Dictionary<string, Sprite>();

	public Text player1Name;

	public Text player2Name;

	public Image player1FlagImage;

	public Image player2FlagImage;

	public GameObject player1TurnHolder;

	public GameObject player2TurnHolder;

	public GameObject player1TurnIndicator;

	public GameObject player2TurnIndicator;

	public GameObject waitPanel;

	/// <summary>
	/// Public and static, so it can be written from outside this instance; GetDecisionForResult
	/// reads it as the opponent's cell count.
	/// </summary>
	[HideInInspector]
	public static int OTHER_HUMAN_CELL_COUNT;

	/// <summary>
	/// Count of cells owned by this player, refreshed from the matrix's HumanCells after each local
	/// multiplayer move.
	/// </summary>
	public static int MY_OWN_CELL;

	public GameObject opponentSameColorToastPanel;

	public GameObject opponentTurnToastPanel;

	/// <summary>
	/// Shared by both toast coroutines, so only one toast shows at a time and requests made while
	/// one is up are dropped.
	/// </summary>
	private bool toastHidden = true;

	private GridLayoutGroup grid;

	private RectTransform rectTransform;

	private int cells;

	private int currentMoves;

	/// <summary>
	/// Moves left in single-player; starts at Config.NUMBER_OF_MOVES, and reaching zero without a
	/// solved board ends the game.
	/// </summary>
	private int moves;

	/// <summary>
	/// While true, Update adds frame time to Config.waitTime, which ShowWaitPanel compares with its
	/// 15 second limit.
	/// </summary>
	private bool startCounter;

	/// <summary>
	/// Shared board for the scene, recreated in Start and read by the spawn, redraw and string
	/// conversion methods below.
	/// </summary>
	public static Matrix m = null;

	private void Start()
	{
		// Needs at least 61 sprites in playerFlag, or this throws; each key must be distinct
		// because Add throws on a duplicate.
		playerCountry.Add("AR", playerFlag[0]);
		playerCountry.Add("AT", playerFlag[1]);
		playerCountry.Add("BD", playerFlag[2]);
		playerCountry.Add("BE", playerFlag[3]);
		playerCountry.Add("BR", playerFlag[4]);
		playerCountry.Add("BG", playerFlag[5]);
		playerCountry.Add("CA", playerFlag[6]);
		playerCountry.Add("CN", playerFlag[7]);
		playerCountry.Add("CO", playerFlag[8]);
		playerCountry.Add("CZ", playerFlag[9]);
		playerCountry.Add("CD", playerFlag[10]);
		playerCountry.Add("DK", playerFlag[11]);
		playerCountry.Add("EG", playerFlag[12]);
		playerCountry.Add("ET", playerFlag[13]);
		playerCountry.Add("FI", playerFlag[14]);
		playerCountry.Add("FR", playerFlag[15]);
		playerCountry.Add("GE", playerFlag[16]);
		playerCountry.Add("DE", playerFlag[17]);
		playerCountry.Add("GH", playerFlag[18]);
		playerCountry.Add("HU", playerFlag[19]);
		playerCountry.Add("IN", playerFlag[20]);
		playerCountry.Add("ID", playerFlag[21]);
		playerCountry.Add("IE", playerFlag[22]);
		playerCountry.Add("IL", playerFlag[23]);
		playerCountry.Add("IT", playerFlag[24]);
		playerCountry.Add("JP", playerFlag[25]);
		playerCountry.Add("KE", playerFlag[26]);
		playerCountry.Add("MX", playerFlag[27]);
		playerCountry.Add("MA", playerFlag[28]);
		playerCountry.Add("MM", playerFlag[29]);
		playerCountry.Add("NL", playerFlag[30]);
		playerCountry.Add("NZ", playerFlag[31]);
		playerCountry.Add("NG", playerFlag[32]);
		playerCountry.Add("NO", playerFlag[33]);
		playerCountry.Add("PK", playerFlag[34]);
		playerCountry.Add("PE", playerFlag[35]);
		playerCountry.Add("PH", playerFlag[36]);
		playerCountry.Add("PL", playerFlag[37]);
		playerCountry.Add("PT", playerFlag[38]);
		playerCountry.Add("RO", playerFlag[39]);
		playerCountry.Add("RU", playerFlag[40]);
		playerCountry.Add("SA", playerFlag[41]);
		playerCountry.Add("SG", playerFlag[42]);
		playerCountry.Add("SK", playerFlag[43]);
		playerCountry.Add("SL", playerFlag[44]);
		playerCountry.Add("ZA", playerFlag[45]);
		playerCountry.Add("KR", playerFlag[46]);
		playerCountry.Add("ES", playerFlag[47]);
		playerCountry.Add("SE", playerFlag[48]);
		playerCountry.Add("CH", playerFlag[49]);
		playerCountry.Add("TW", playerFlag[50]);
		playerCountry.Add("TZ", playerFlag[51]);
		playerCountry.Add("TH", playerFlag[52]);
		playerCountry.Add("TR", playerFlag[53]);
		playerCountry.Add("UA", playerFlag[54]);
		playerCountry.Add("GB", playerFlag[55]);
		playerCountry.Add("US", playerFlag[56]);
		playerCountry.Add("UZ", playerFlag[57]);
		playerCountry.Add("VE", playerFlag[58]);
		playerCountry.Add("VN", playerFlag[59]);
		playerCountry.Add("EX", playerFlag[60]);
		player1Name.gameObject.SetActive(false);
		player2Name.gameObject.SetActive(false);
		player1TurnHolder.SetActive(false);
		player2TurnHolder.SetActive(false);
		player1TurnIndicator.SetActive(false);
		player2TurnIndicator.SetActive(false);
		moves = Config.NUMBER_OF_MOVES;
		if (Config.GAME_TYPE == Config.GAME_SINGLE_PLAYER)
		{
			// currentMoves is still zero here, so the labels read 0 against the move budget, for
			// example 0 and /26.
			currentMovesText.text = string.Empty + currentMoves;
			totalMovesText.text = "/" + moves;
		}
		cells = Config.matrixSize;
		// Must exist before SpawnCells runs, since spawning reads each cell's color from it.
		m = new Matrix(cells);
		m.showMatrixColors();
		rectTransform = board.GetComponent<RectTransform>();
		float boardWidth = rectTransform.sizeDelta.x;
		grid = board.GetComponent<GridLayoutGroup>();
		grid.constraintCount = cells;
		// Square cells that exactly fill the board width: a 600 wide board with 12 cells gives 50
		// by 50 cells.
		float cellWidth = boardWidth / cells;
		grid.cellSize = new Vector2(cellWidth, cellWidth);
		StartCoroutine(SpawnCells());
		if (Config.GAME_TYPE == Config.GAME_MULTI_PLAYER)
		{
			// Only this player's name is known yet; SetPlayerNames fills both slots once the
			// opponent is known.
			if (Config.MY_NETWORK_ID == 1)
			{
				player1Name.text = Config.PlayerName;
				player1Name.gameObject.SetActive(true);
			}
			else
			{
				player2Name.text = Config.PlayerName;
				player2Name.gameObject.SetActive(true);
			}
			// The board stays hidden until ShowWaitPanel sees a connected peer, and restart is not
			// offered in network matches.
			board.SetActive(false);
			StartCoroutine(ShowWaitPanel());
			startCounter = true;
			restartButton.SetActive(false);
		}
	}

	private void Update()
	{
		// Escape, which Unity also reports for the Android back key, closes the game at any time.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CloseGame();
		}
		if (startCounter)
		{
			Config.waitTime += Time.deltaTime;
			Debug.Log("Config.WaitTime Value = " + Config.waitTime);
		}
	}

	/// <summary>
	/// Entry point for color buttons; index is a color index into Config.CELL_COLOR, and any other
	/// game type does nothing.
	/// </summary>
	public void ChooseColor(int index)
	{
		if (Config.GAME_TYPE == Config.GAME_SINGLE_PLAYER)
		{
			HandleSinglePlayerGame(index);
		}
		else if (Config.GAME_TYPE == Config.GAME_MULTI_PLAYER)
		{
			HandleMultiPlayerGame(index);
		}
	}

	/// <summary>
	/// Needs every cell's go set by a spawn coroutine; before that, go is null and this throws.
	/// </summary>
	private void ReDrawMatrix()
	{
		for (int i = 0; i < m.AllCells.Count; i++)
		{
			m.AllCells[i].go.GetComponent<Image>().color = Config.CELL_COLOR[m.AllCells[i].col];
		}
	}

	public void GetDecisionForResult()
	{
		Debug.Log("otherHumanCellCount = " + OTHER_HUMAN_CELL_COUNT + " HumanCellCount = " + MY_OWN_CELL);
		// The game ends only when both players' cells together cover the board: on a 100-cell
		// board, 55 and 45 end it with this player winning, while 55 and 40 leave it running.
		if (OTHER_HUMAN_CELL_COUNT + MY_OWN_CELL == m.AllCells.Count)
		{
			Debug.Log("===================== Game Over ======================");
			textGameCompletedIn.SetActive(false);
			Config.GAME_IN_PROGRESS = false;
			// The three comparisons are exclusive, so exactly one result panel is shown.
			if (OTHER_HUMAN_CELL_COUNT > MY_OWN_CELL)
			{
				Debug.Log("================= Other Player Won ==================");
				gameStatusText.text = "Opponent Won";
				gameStatusDescription.text = "You were almost there. Don't give up!";
				gameStatusPanel.SetActive(true);
			}
			if (MY_OWN_CELL > OTHER_HUMAN_CELL_COUNT)
			{
				Debug.Log("================= Player Won ==================");
				gameStatusText.text = "You Won";
				gameStatusDescription.text = "Congrax !!!. You have won this match";
				gameStatusPanel.SetActive(true);
			}
			if (MY_OWN_CELL == OTHER_HUMAN_CELL_COUNT)
			{
				Debug.Log("================= Game Draw ==================");
				gameStatusText.text = "Game Draw";
				gameStatusPanel.SetActive(true);
			}
		}
	}

	public void HandleSinglePlayerGame(int index)
	{
		// Picking the color the root already has is ignored and costs no move.
		if (m.AllCells[0].col == index)
		{
			return;
		}
		m.StartColorProcessing(m.AllCells[0], index);
		for (int i = 0; i < m.AllCells.Count; i++)
		{
			m.AllCells[i].go.GetComponent<Image>().color = Config.CELL_COLOR[m.AllCells[i].col];
		}
		currentMoves++;
		currentMovesText.text = string.Empty + currentMoves;
		moves--;
		// The win check runs before the out-of-moves case, so solving the board on the final move
		// still counts as a win. Budgets of 26, 32 and 45 pick which best-score slot stores
		// currentMoves; any other budget stores none.
		if (m.AllBoxesInSameColor(index))
		{
			if (Config.NUMBER_OF_MOVES == 26)
			{
				PrefsManager.instance().SetBestScoreEasyMode(currentMoves);
			}
			if (Config.NUMBER_OF_MOVES == 32)
			{
				PrefsManager.instance().SetBestScoreMediumMode(currentMoves);
			}
			if (Config.NUMBER_OF_MOVES == 45)
			{
				PrefsManager.instance().SetBestScoreHardMode(currentMoves);
			}
			gameStatusText.text = "Well Done";
			gameStatusDescription.text = "Congrax !!!. You have completed the level successfully";
			textGameCompletedIn.GetComponent<Text>().text = "Completed in " + currentMoves + " steps";
			textGameCompletedIn.SetActive(true);
			gameStatusPanel.SetActive(true);
			RevMobAdManager.Instance().ShowFullScreenAd();
		}
		else if (!m.AllBoxesInSameColor(index) && moves == 0)
		{
			gameStatusText.text = "Game Over";
			gameStatusDescription.text = "You were almost there. Don't give up!";
			textGameCompletedIn.SetActive(false);
			gameStatusPanel.SetActive(true);
			RevMobAdManager.Instance().ShowFullScreenAd();
		}
	}

	public void HandleMultiPlayerGame(int index)
	{
		if (Config.MY_TURN)
		{
			// Network ID 1 floods from cell 0 and the other player from the last cell, so the two
			// regions start at opposite ends of AllCells.
			int myRootIndex = 0;
			int opponentRootIndex = 0;
			if (Config.MY_NETWORK_ID == 1)
			{
				myRootIndex = 0;
				opponentRootIndex = m.AllCells.Count - 1;
			}
			else
			{
				myRootIndex = m.AllCells.Count - 1;
				opponentRootIndex = 0;
			}
			if (m.AllCells[myRootIndex].col == index)
			{
				return;
			}
			// A player may not take the opponent's root color; the move is refused with a toast
			// and the turn is kept.
			if (m.AllCells[opponentRootIndex].col == index)
			{
				StartCoroutine(ShowToastForSameColor());
				return;
			}
			HandleMyCellFilling(myRootIndex, index);
			// Refreshed before the end check, so the final move's cells are counted.
			MY_OWN_CELL = m.HumanCells.Count;
			GetDecisionForResult();
			// Sends a side tag chosen by network ID, the new root color and the owned count; the
			// turn then passes to the opponent and the indicators update.
			if (Config.MY_NETWORK_ID == 1)
			{
				GameObject.Find("GameNetworkManager").GetComponent<GameNetworkManager>().SendMoves("T", m.AllCells[myRootIndex].col, m.HumanCells.Count);
			}
			else
			{
				GameObject.Find("GameNetworkManager").GetComponent<GameNetworkManager>().SendMoves("B", m.AllCells[myRootIndex].col, m.HumanCells.Count);
			}
			Config.MY_TURN = false;
			SetPlayerTurn();
		}
		else
		{
			StartCoroutine(ShowToastForOpponentTurn());
		}
	}

	/// <summary>
	/// Flood processing runs twice with the same root and color, once before and once after the
	/// redraw. In network matches the move labels are reused for cell counts: the player rooted at
	/// 0 shows its count in currentMovesText, the other in totalMovesText after a slash.
	/// </summary>
	public void HandleMyCellFilling(int myRootIndex, int targetCol)
	{
		m.StartColorProcessing(m.AllCells[myRootIndex], targetCol);
		ReDrawMatrix();
		m.StartColorProcessing(m.AllCells[myRootIndex], targetCol);
		if (myRootIndex == 0)
		{
			currentMovesText.text = m.HumanCells.Count + string.Empty;
		}
		else
		{
			totalMovesText.text = "/" + m.HumanCells.Count;
		}
	}

	public void SetPlayerTurn()
	{
		// Player 1's indicator lights when it is network ID 1's turn, or when another ID is
		// waiting; the two conditions are complements, so exactly one indicator ends up active.
		if ((Config.MY_NETWORK_ID == 1 && Config.MY_TURN) || (Config.MY_NETWORK_ID != 1 && !Config.MY_TURN))
		{
			player1TurnIndicator.SetActive(true);
			player2TurnIndicator.SetActive(false);
		}
		if ((Config.MY_NETWORK_ID == 1 && !Config.MY_TURN) || (Config.MY_NETWORK_ID != 1 && Config.MY_TURN))
		{
			player1TurnIndicator.SetActive(false);
			player2TurnIndicator.SetActive(true);
		}
	}

	public void SetPlayerCountryFlags()
	{
		// Slot 1 always shows network ID 1's flag, whichever side this device is.
		if (Config.MY_NETWORK_ID == 1)
		{
			player1FlagImage.sprite = showMyCountryFlag(Config.PlayerCountryCode);
			player2FlagImage.sprite = showMyCountryFlag(Config.OtherPlayerCountryCode);
		}
		else
		{
			player1FlagImage.sprite = showMyCountryFlag(Config.OtherPlayerCountryCode);
			player2FlagImage.sprite = showMyCountryFlag(Config.PlayerCountryCode);
		}
		player1FlagImage.gameObject.SetActive(true);
		player2FlagImage.gameObject.SetActive(true);
	}

	public Sprite showMyCountryFlag(string MyCountryCode)
	{
		// Linear case-insensitive search, so "in" and "IN" both match; an unknown code, or null,
		// falls back to playerFlag[60], the sprite also stored under EX.
		foreach (KeyValuePair<string, Sprite> item in playerCountry)
		{
			Debug.Log("show my country");
			if (string.Compare(MyCountryCode, item.Key, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return item.Value;
			}
		}
		return playerFlag[60];
	}

	public void SetPlayerNames()
	{
		if (Config.MY_NETWORK_ID == 1)
		{
			player1Name.text = Config.PlayerName;
			player2Name.text = Config.OtherPlayerName;
		}
		else
		{
			player1Name.text = Config.OtherPlayerName;
			player2Name.text = Config.PlayerName;
		}
		player1TurnHolder.SetActive(true);
		player2TurnHolder.SetActive(true);
		// The indicator starts on player 1, so network ID 1 is shown as moving first.
		player1TurnIndicator.SetActive(true);
		player2TurnIndicator.SetActive(false);
		player1Name.gameObject.SetActive(true);
		player2Name.gameObject.SetActive(true);
	}

	public void RestartGame()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void CloseGame()
	{
		// Unlike LoadSplashScene, leaves the room without sending the leaving notice.
		if (Config.GAME_TYPE == Config.GAME_MULTI_PLAYER)
		{
			GameNetworkManager.instance.LeaveRoom();
		}
		Config.ResetOriginalValues();
		SceneManager.LoadScene("SplashScene");
	}

	public void RateUs()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.colordump&hl=en");
	}

	public void LoadSplashScene()
	{
		// The leaving notice is sent only while a match is still running, and Config is reset after
		// the room is left.
		if (Config.GAME_TYPE == Config.GAME_MULTI_PLAYER)
		{
			if (Config.GAME_IN_PROGRESS)
			{
				GameNetworkManager.instance.SendRoomLeavingInfo();
			}
			GameNetworkManager.instance.LeaveRoom();
		}
		Config.ResetOriginalValues();
		SceneManager.LoadScene("SplashScene");
	}

	private IEnumerator ShowToastForSameColor()
	{
		if (toastHidden)
		{
			toastHidden = false;
			opponentSameColorToastPanel.SetActive(true);
			yield return new WaitForSeconds(1f);
			opponentSameColorToastPanel.SetActive(false);
			toastHidden = true;
		}
	}

	private IEnumerator ShowToastForOpponentTurn()
	{
		if (toastHidden)
		{
			toastHidden = false;
			opponentTurnToastPanel.SetActive(true);
			yield return new WaitForSeconds(0.8f);
			opponentTurnToastPanel.SetActive(false);
			toastHidden = true;
		}
	}

	private IEnumerator ShowWaitPanel()
	{
		// Polls every 0.2 seconds until a peer connects or Config.waitTime, grown by Update,
		// reaches 15 seconds.
		waitPanel.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		while (!Config.NetworkPlayerConnected && Config.waitTime < 15f)
		{
			yield return new WaitForSeconds(0.2f);
		}
		if (Config.NetworkPlayerConnected)
		{
			// The player without ID 1 sends its country code through SendCountryCodeToMaster;
			// clearing the connected flag lets the next wait start fresh.
			if (Config.MY_NETWORK_ID != 1)
			{
				GameNetworkManager.instance.SendCountryCodeToMaster(Config.PlayerCountryCode);
			}
			Config.NetworkPlayerConnected = false;
			board.SetActive(true);
		}
		// The timeout path leaves the room and returns to the splash scene.
		if (Config.waitTime >= 15f)
		{
			GameNetworkManager.instance.LeaveRoom();
			LoadSplashScene();
		}
		// Runs on both paths, stopping Update's counter and resetting the shared timer.
		startCounter = false;
		Config.waitTime = 0f;
		waitPanel.SetActive(false);
	}

	/// <summary>
	/// Waits 0.1 seconds, then creates cells squared objects in AllCells order so grid order
	/// matches matrix index, tinting each and storing it in the cell's go for later redraws.
	/// </summary>
	private IEnumerator SpawnCells()
	{
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < cells * cells; i++)
		{
			GameObject cellObject = Instantiate(cell);
			cellObject.GetComponent<Image>().color = Config.CELL_COLOR[m.AllCells[i].col];
			cellObject.transform.parent = board.transform;
			// Setting transform.parent keeps the world scale, so localScale is reset to one to
			// match the grid's cell size.
			cellObject.transform.localScale = Vector3.one;
			m.AllCells[i].go = cellObject;
		}
	}

	/// <summary>
	/// Rebuilds the board from the current AllCells, whose count may differ from cells squared
	/// after StringToMatrix. Destroy takes effect at frame end, so the child count stays stable
	/// during the removal loop.
	/// </summary>
	public IEnumerator NetworkMatrixCellSpawn()
	{
		yield return new WaitForSeconds(0.2f);
		for (int k = 0; k < board.transform.childCount; k++)
		{
			Destroy(board.transform.GetChild(k).gameObject);
		}
		for (int i = 0; i < m.AllCells.Count; i++)
		{
			GameObject cellObject = Instantiate(cell);
			cellObject.GetComponent<Image>().color = Config.CELL_COLOR[m.AllCells[i].col];
			cellObject.transform.parent = board.transform;
			cellObject.transform.localScale = Vector3.one;
			m.AllCells[i].go = cellObject;
		}
	}

	public List<Cell> StringToMatrix(string matrixString)
	{
		// The first field is the header written by MatrixToString and is skipped; m.edge is set
		// before the loop that calls IndexToPoint. For "MID,3,1,0,2", four colors give edge 2 and
		// cells for indices 0 to 3 with colors 3, 1, 0 and 2. A non-square count is truncated by
		// the int cast, so 5 colors give edge 2, and a non-numeric field throws from int.Parse.
		string[] values = matrixString.Split(',');
		int cellCount = values.Length - 1;
		m.edge = (int)Mathf.Sqrt(cellCount);
		List<Cell> list = new List<Cell>();
		for (int i = 1; i <= cellCount; i++)
		{
			list.Add(new Cell(int.Parse(values[i]), m.IndexToPoint(i - 1)));
		}
		return list;
	}

	public string MatrixToString(List<Cell> matrix)
	{
		// Produces the MID header followed by each color in AllCells order, the format
		// StringToMatrix reads back.
		string text = "MID";
		for (int i = 0; i < matrix.Count; i++)
		{
			text = text + "," + matrix[i].col;
		}
		return text;
	}
}
