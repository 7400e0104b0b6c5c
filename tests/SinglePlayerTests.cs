/*
 * Plays single-player rounds on small loaded boards. Each chosen colour floods the top-left region
 * and counts a move, and the round ends in a win or loss panel; a win records a best score for
 * each move limit. Restart, rating, Escape and closing a hosted match are checked at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SinglePlayerTests : GameTest
{
	[Fact]
	public void ChooseColorFloodsOnlyTheCornerRegionAndCountsMoves ()
	{
		LoadBoard (0, 0, 1,
		           2, 0, 1,
		           1, 1, 2);
		// The corner is already colour 0, so this choice counts no move.
		Game.ChooseColor (0);
		Assert.Equal ("0", Text ("CurrentMoves"));

		// The corner region of 0s is cells 0, 1 and 4. Only those cells turn to 1, while cells 3
		// and 8 keep colour 2.
		Game.ChooseColor (1);
		Assert.Equal (new[] { 1, 1, 1, 2, 1, 1, 1, 1, 2 }, Colours);
		Assert.Equal (Config.CELL_COLOR [1], GameController.m.AllCells [4].go.GetComponent<Image> ().color);
		Assert.Equal ("1", Text ("CurrentMoves"));
		Assert.Equal ("/26", Text ("TotalMoves"));
		Assert.False (Active ("StatusPanel"));
	}

	[Fact]
	public void WinShowsWellDoneAndKeepsTheBestScoreForItsLimitOnlyWhenLower ()
	{
		var limits = new Dictionary<int, string> {
			{ 26, PrefsManager.PLAYER_BEST_SCORE_EASY_MODE },
			{ 32, PrefsManager.PLAYER_BEST_SCORE_MEDIUM_MODE },
			{ 45, PrefsManager.PLAYER_BEST_SCORE_HARD_MODE }
		};
		foreach (KeyValuePair<int, string> limit in limits) {
			Config.NUMBER_OF_MOVES = limit.Key;
			LoadBoard (0, 1, 1, 2);
			Game.ChooseColor (1);
			Assert.False (Active ("StatusPanel"));
			Game.ChooseColor (2);

			Assert.Equal ("Well Done", Text ("StatusText"));
			Assert.Equal ("Completed in 2 steps", Text ("CompletedIn"));
			// Choosing colour 1 and then 2 makes the four-cell board one colour in two moves, so
			// the best-score key for each limit holds 2.
			Assert.Equal (2, PlayerPrefs.GetInt (limit.Value, 0));
		}
		Assert.Contains ("RevMob: full-screen ad shown", Printed);

		// A stored best of 1 is lower than the new score of 2, so it must stay.
		PlayerPrefs.SetInt (PrefsManager.PLAYER_BEST_SCORE_EASY_MODE, 1);
		Config.NUMBER_OF_MOVES = 26;
		LoadBoard (0, 1, 1, 2);
		Game.ChooseColor (1);
		Game.ChooseColor (2);
		Assert.Equal (1, PlayerPrefs.GetInt (PrefsManager.PLAYER_BEST_SCORE_EASY_MODE, 0));
	}

	[Fact]
	public void LastMoveWithoutAWinShowsGameOver ()
	{
		Config.NUMBER_OF_MOVES = 1;
		LoadBoard (0, 1, 2, 2);
		Game.ChooseColor (1);
		Assert.Equal ("Game Over", Text ("StatusText"));
		Assert.False (Active ("CompletedIn"));
	}

	[Fact]
	public void RestartEscapeRateUsAndClose ()
	{
		LoadBoard (0, 1, 2, 2);
		Game.ChooseColor (1);
		Game.RestartGame ();
		Engine.Frame ();
		Assert.Equal ("0", Text ("CurrentMoves"));

		Game.RateUs ();
		Assert.Contains ("Open URL: https://", Printed);

		Engine.Press (KeyCode.Escape);
		Engine.Frame ();
		Assert.True (Active ("Launcher"));

		HostMatch (0, 1, 2, 3);
		Game.ChooseColor (1);
		Game.CloseGame ();
		Engine.Frame ();
		Assert.True (Active ("Launcher"));
		Assert.Null (PhotonNetwork.room);
		Assert.True (Config.MY_TURN);
	}
}
