using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
	[Fact]
	public void MasterSendsTheBoardNameAndFlagToAJoiningOpponent ()
	{
		PlayerPrefs.SetString ("PlayerName", "Ann");
		HostMatch (0, 1, 2, 3);
		// PhotonView prints "RPC name to target: parameters", so each expected message ends such a
		// line.
		Assert.Contains ("Others: ID,2\n", Printed);
		Assert.Contains ("Others: MID,0,1,2,3\n", Printed);
		Assert.Contains ("Others: OPN,Ann\n", Printed);
		Assert.Contains ("Others: NPCA\n", Printed);
		Assert.Contains ("Others: CCM,EX\n", Printed);
		Assert.Equal ("Ann", Text ("Player1Name"));
		Assert.Equal ("Bob", Text ("Player2Name"));
		Assert.True (Active ("Board"));
		Assert.False (Active ("WaitPanel"));
	}

	[Fact]
	public void MasterMovesInTurnAndNotToTheOpponentsColour ()
	{
		// Four colours make a 2×2 board, with rows read left to right.
		HostMatch (0, 1, 2, 1);
		Game.ChooseColor (1);
		Assert.True (Active ("SameColorToast"));
		Engine.Run (1.1f);
		Assert.False (Active ("SameColorToast"));

		Game.ChooseColor (2);
		Assert.Contains ("Others: MOV,T,2,2\n", Printed);
		// Cell 0 takes colour 2, the colour cell 2 already has. Cells 1 and 3 keep colour 1.
		Assert.Equal (new[] { 2, 1, 2, 1 }, Colours);
		Assert.False (Config.MY_TURN);
		Assert.True (Active ("Player2TurnIndicator"));
		Assert.False (Active ("Player1TurnIndicator"));

		Game.ChooseColor (0);
		Assert.True (Active ("OpponentTurnToast"));
		Assert.Equal (new[] { 2, 1, 2, 1 }, Colours);
	}

	[Fact]
	public void JoinerTakesTheBoardIdAndMovesAndDropsMalformedOnes ()
	{
		JoinMatch ();
		// Nine values give a board of edge 3. The 0.3 seconds of waiting are three frames.
		string board = "MID,0,1,2,3,4,5,0,1,2";
		Receive (board);
		Engine.Run (0.3f);
		Assert.Equal (3, GameController.m.edge);
		Assert.Equal (board, Game.MatrixToString (GameController.m.AllCells));
		Assert.Equal (Config.CELL_COLOR [4], Game.board.transform.GetChild (4).GetComponent<Image> ().color);

		Receive ("ID,x");
		Assert.True (Config.MY_TURN);
		Receive ("ID,2");
		Assert.Equal (2, Config.MY_NETWORK_ID);
		Assert.False (Config.MY_TURN);
		Receive ("OPN,Ann");

		// One message has too few fields and one has a field that is not a number. Neither is
		// expected to hand this client the turn.
		Receive ("MOV,T,1");
		Receive ("MOV,T,x,2");
		Assert.False (Config.MY_TURN);
		Receive ("MOV,T,1,2");
		// Only cell 0 changes, to colour 1, joining cell 1, so the opponent's count is expected to
		// be 2.
		Assert.Equal (new[] { 1, 1, 2, 3, 4, 5, 0, 1, 2 }, Colours);
		Assert.Equal (2, GameController.OTHER_HUMAN_CELL_COUNT);
		Assert.True (Config.MY_TURN);
		Assert.True (Active ("Player2TurnIndicator"));

		Game.ChooseColor (0);
		// The joiner's move goes to MasterClient and starts with B, where the master's started
		// with T.
		Assert.Contains ("MasterClient: MOV,B,0,", Printed);
	}

	[Fact]
	public void CountryCodeShowsTheOpponentsFlagAndLeavingShowsTheWin ()
	{
		JoinMatch ();
		Receive ("ID,2");
		Receive ("CCM,de");
		Sprite[] flags = Game.playerFlag;
		Assert.Same (flags [17], GameObject.Find ("Player1Flag").GetComponent<Image> ().sprite);
		Assert.Same (flags [60], GameObject.Find ("Player2Flag").GetComponent<Image> ().sprite);
		// An unknown code is expected to give flag 60, the sprite Player2Flag already shows.
		Receive ("CCM,ZZ");
		Assert.Same (flags [60], GameObject.Find ("Player1Flag").GetComponent<Image> ().sprite);

		Receive ("PRLI");
		Assert.True (Active ("StatusPanel"));
		Assert.Contains ("You Won", Text ("StatusDescription"));
	}

	[Fact]
	public void ResultOnlyWhenBothCountsCoverTheBoard ()
	{
		HostMatch (0, 1, 2, 3);
		(int mine, int theirs, string result)[] cases = { (2, 2, "Game Draw"), (3, 1, "You Won"), (1, 3, "Opponent Won") };
		// 1 + 2 cells fall short of the board's 4, so no result is expected yet. Every case below
		// sums to 4.
		GameController.MY_OWN_CELL = 1;
		GameController.OTHER_HUMAN_CELL_COUNT = 2;
		Game.GetDecisionForResult ();
		Assert.False (Active ("StatusPanel"));
		Assert.True (Config.GAME_IN_PROGRESS);
		foreach (var c in cases) {
			GameController.MY_OWN_CELL = c.mine;
			GameController.OTHER_HUMAN_CELL_COUNT = c.theirs;
			Game.GetDecisionForResult ();
			Assert.Equal (c.result, Text ("StatusText"));
			Assert.False (Config.GAME_IN_PROGRESS);
		}
	}

	[Fact]
	public void WithNoOpponentFor15SecondsTheRoomIsLeft ()
	{
		Config.GAME_TYPE = Config.GAME_MULTI_PLAYER;
		Connect ();
		Engine.Run (14.5f);
		Assert.True (Active ("WaitPanel"));
		// The two waits add up to 15.5 seconds, crossing the 15-second limit.
		Engine.Run (1f);
		Assert.True (Active ("Launcher"));
		Assert.Null (PhotonNetwork.room);
	}

	[Fact]
	public void LeavingSendsTheNoticeOnlyWhileTheMatchRuns ()
	{
		HostMatch (0, 1, 2, 3);
		// 3 + 1 covers the board and ends the match, so leaving afterwards sends no notice.
		GameController.MY_OWN_CELL = 3;
		GameController.OTHER_HUMAN_CELL_COUNT = 1;
		Game.GetDecisionForResult ();
		Game.LoadSplashScene ();
		Assert.DoesNotContain ("PRLI", Printed);
		Assert.Null (PhotonNetwork.room);

		HostMatch (0, 1, 2, 3);
		Game.LoadSplashScene ();
		// A scene loads only at a frame's end, so Launcher appears after this frame.
		Engine.Frame ();
		Assert.Contains ("Others: PRLI\n", Printed);
		Assert.True (Active ("Launcher"));
	}

	[Fact]
	public void AnAdComesOnItsOwnWithin120To300Seconds ()
	{
		Load ("GameScene");
		Engine.Run (119f);
		Assert.DoesNotContain ("full-screen ad shown", Printed);
		// 119 + 181 seconds brings the total to the 300-second limit.
		Engine.Run (181f);
		Assert.Contains ("full-screen ad shown", Printed);
	}
}
