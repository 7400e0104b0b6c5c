/*
 * Checks the board model directly, without a scene: a helper fills a three-wide board from a flat
 * colour list, and the tests drive the flood fill from the top-left cell and the uniform-colour
 * check.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class MatrixTests
{
	/// <summary>
	/// Creates the board first, so that each list index can be turned into a position by that
	/// board's IndexToPoint.
	/// </summary>
	static Matrix Board (params int[] colours)
	{
		var board = new Matrix (3, new List<Cell> ());
		board.AllCells = colours.Select ((c, i) => new Cell (c, board.IndexToPoint (i))).ToList ();
		return board;
	}

	[Fact]
	public void FloodGoesByFourNeighboursOrByEightWithDiagonalMatching ()
	{
		int[] corners = { 0, 1, 0,
		                  1, 0, 1,
		                  0, 1, 0 };
		try {
			Matrix board = Board (corners);
			board.StartColorProcessing (board.AllCells [0], 2);
			Assert.Equal (new[] { 2, 1, 0, 1, 0, 1, 0, 1, 0 }, board.AllCells.Select (c => c.col));

			Config.ENABLE_DIAGONAL_MATCHING = true;
			board = Board (corners);
			board.StartColorProcessing (board.AllCells [0], 2);
			Assert.Equal (new[] { 2, 1, 2, 1, 2, 1, 2, 1, 2 }, board.AllCells.Select (c => c.col));
		} finally {
			// Resets the static flag even when an assertion fails, so it does not carry into later
			// tests.
			Config.ENABLE_DIAGONAL_MATCHING = false;
		}
	}

	[Fact]
	public void AllBoxesInSameColor ()
	{
		Assert.True (Board (3, 3, 3, 3, 3, 3, 3, 3, 3).AllBoxesInSameColor (3));
		Assert.False (Board (3, 3, 3, 3, 3, 3, 3, 3, 1).AllBoxesInSameColor (3));
	}
}
