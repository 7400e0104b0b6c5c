/*
 * Holds a square board of coloured cells in a row-major list and performs the flood-fill
 * recolouring of a move. StartColorProcessing clears every processed flag, then
 * GetNeighbouringCells and CheckMyNeighbourCell recurse from the root, collecting connected cells
 * of the root's colour into HumanCells, and finally recolour them to the target. Neighbours are
 * the four orthogonal cells, plus the four diagonals when Config.ENABLE_DIAGONAL_MATCHING is set;
 * the neighbour lookups return null past the board's edge. AllBoxesInSameColor then tells whether
 * the board is a single colour.
 */
using System.Collections.Generic;
using Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Matrix
{
	/// <summary>
	/// Side length; AllCells holds edge*edge cells at index y*edge + x.
	/// </summary>
	public int edge;
	public List<Cell> AllCells;
	public List<Cell> OpponentCells;
	public List<Cell> NeighbouringCells;
	public List<Cell> HumanCells;

	/// <summary>
	/// Fills the board with edge*edge randomly coloured cells in row-major order.
	/// </summary>
	public Matrix (int edge)
	{
		int ELEMENTS = edge * edge;
		this.edge = edge;

		OpponentCells = new List<Cell> ();
		HumanCells = new List<Cell> ();
		AllCells = new List<Cell> (ELEMENTS);
		for (int p = 0; p < ELEMENTS; p++) {
			AllCells.Add (new Cell (Config.GetRandomColor (), IndexToPoint (p)));
		}
	}

	/// <summary>
	/// Stores the given list reference itself; its count is not checked against edge.
	/// </summary>
	public Matrix (int edge, List<Cell> AllCells)
	{			
		this.edge = edge;

		this.AllCells = AllCells;

		OpponentCells = new List<Cell> ();	
		HumanCells = new List<Cell> ();
	}

	/// <summary>
	/// Converts a cell index to its grid position.
	/// </summary>
	/// <returns>The grid position.</returns>
	/// <param name="index">Index.</param>
	public Point IndexToPoint (int index)
	{
		// With edge 5, index 12 gives (2,2) and index 7 gives (2,1).
		return new Point (index % edge, index / edge);
	}

	public void show ()
	{
		for (int i = 0; i < AllCells.Count; i++) {
			AllCells [i].show ();
		}
	}

	public void showCompact ()
	{
		for (int i = 0; i < AllCells.Count; i++) {

			Debug.Log ("" + AllCells [i].x () + "," + AllCells [i].y () + ",  " + AllCells [i].col + "");

		}
	}

	public Cell GetCell (int x, int y)
	{		
		// Inverse of IndexToPoint: with edge 5, (2,1) gives index 7; coordinates off the board are
		// not checked here.
		return AllCells [edge * y + x];
	}

	public void CheckCell (Cell cell, Cell ncell, int col)
	{
		if (cell.col != ncell.col) {
			return;
		}
	}



	/// <summary>
	/// Each neighbour lookup returns null when the step would leave the board, for example any cell
	/// in row 0 has no top neighbours.
	/// </summary>
	public Cell LeftTopCell (Cell cell)
	{
		if (cell.x () == 0 || cell.y () == 0) {
			return null;
		} else {
			int x = cell.x () - 1;
			int y = cell.y () - 1;
			Cell lcell = GetCell (x, y);							
			return lcell;
		}
	}

	public Cell TopCell (Cell cell)
	{
		if (cell.y () == 0) {
			return null;
		} else {
			int x = cell.x ();
			int y = cell.y () - 1;
			Cell tcell = GetCell (x, y);							
			return tcell;
		}
	}

	public Cell RightTopCell (Cell cell)
	{
		if (cell.x () == edge - 1 || cell.y () == 0) {
			return null;
		} else {
			int x = cell.x () + 1;
			int y = cell.y () - 1;
			Cell rcell = GetCell (x, y);
			return rcell;
		}
	}

	public Cell LeftCell (Cell cell)
	{
		if (cell.x () == 0) {
			return null;
		} else {
			int x = cell.x () - 1;
			int y = cell.y ();
			Cell lcell = GetCell (x, y);							
			return lcell;
		}
	}

	public Cell RightCell (Cell cell)
	{
		if (cell.x () == edge - 1) {
			return null;
		} else {
			int x = cell.x () + 1;
			int y = cell.y ();
			Cell rcell = GetCell (x, y);
			return rcell;
		}
	}

	public Cell LeftBottomCell (Cell cell)
	{
		if (cell.x () == 0 || cell.y () == edge - 1) {
			return null;
		} else {
			int x = cell.x () - 1;
			int y = cell.y () + 1;
			Cell lbcell = GetCell (x, y);
			return lbcell;
		}
	}

	public Cell BottomCell (Cell cell)
	{
		if (cell.y () == edge - 1) {
			return null;
		} else {
			int x = cell.x ();
			int y = cell.y () + 1;
			Cell bcell = GetCell (x, y);
			return bcell;
		}
	}

	public Cell RightBottomCell (Cell cell)
	{
		if (cell.x () == edge - 1 || cell.y () == edge - 1) {
			return null;
		} else {
			int x = cell.x () + 1;
			int y = cell.y () + 1;
			Cell rbcell = GetCell (x, y);
			return rbcell;
		}
	}

	/// <summary>
	/// Linear scan using Cell.IsEqual, so each check costs one pass over the list.
	/// </summary>
	public bool CellExists__In_List (List<Cell> lst, Cell cell)
	{
		for (int i = 0; i < lst.Count; i++) {
			if (cell.IsEqual (lst [i])) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Null neighbours from the board's edge are skipped; only cells of the searched colour are
	/// recorded and expanded further.
	/// </summary>
	public void CheckMyNeighbourCell (Cell cell, int col, int targetColor)
	{
		if (cell == null) {
			return;
		}

		if (cell.col == col) {
			if (!CellExists__In_List (HumanCells, cell)) {	
				HumanCells.Add (cell);			
			}

			GetNeighbouringCells (cell, col, targetColor);
		}
	}

	/// <summary>
	/// The processed flag stops revisits, so each cell is expanded once per search; recursion depth
	/// can grow with the size of the connected region.
	/// </summary>
	public void GetNeighbouringCells (Cell cell, int col, int targetCol)
	{
		if (cell.IsProcessed ()) {
			return;
		}

		cell.MakeProcessed ();

		CheckMyNeighbourCell (TopCell (cell), col, targetCol);
		CheckMyNeighbourCell (LeftCell (cell), col, targetCol);
		CheckMyNeighbourCell (RightCell (cell), col, targetCol);
		CheckMyNeighbourCell (BottomCell (cell), col, targetCol);

		if (Config.ENABLE_DIAGONAL_MATCHING) {
			CheckMyNeighbourCell (RightTopCell (cell), col, targetCol);
			CheckMyNeighbourCell (LeftTopCell (cell), col, targetCol);
			CheckMyNeighbourCell (LeftBottomCell (cell), col, targetCol);
			CheckMyNeighbourCell (RightBottomCell (cell), col, targetCol);
		}
	}

	/// <summary>
	/// Example: a root of colour 2 touching two more colour-2 cells, target 4, ends with all three
	/// cells at colour 4.
	/// </summary>
	public void StartColorProcessing (Cell rootCell, int targetCol)
	{
		// Flags left from the previous move would otherwise stop the search at cells already
		// visited.
		for (int i = 0; i < AllCells.Count; i++) {
			AllCells [i].processed = 0;
		}

		HumanCells = new List<Cell> ();
		GetNeighbouringCells (rootCell, rootCell.col, targetCol);		
		// Recoloured only after the search, which compares against the root's original colour.
		rootCell.col = targetCol;

		for (int i = 0; i < HumanCells.Count; i++) {
			HumanCells [i].col = targetCol;			
		}
	}

	public void ShowMyCells ()
	{
		for (int i = 0; i < OpponentCells.Count; i++) {
			OpponentCells [i].show ();
		}
	}



	/// <summary>
	/// Used to Check Game Is Over or Not
	/// </summary>
	/// <returns><c>true</c>, if all boxes have the target color, <c>false</c> otherwise.</returns>
	/// <param name="targetCol">Target col.</param>
	public bool AllBoxesInSameColor (int targetCol)
	{
		// An empty board returns true.
		for (int i = 0; i < AllCells.Count; i++) {
			if (AllCells [i].col != targetCol) {
				return false;
			}
		}
		return true;
	}

	public void showMatrixColors ()
	{
		string rows = string.Empty;
		Debug.Log ("\n----------------- Matrix Colors ------------------");
		for (int i = 0; i < AllCells.Count; i++) {
			rows = rows + " " + AllCells [i].col;

			// Prints one line per row; with edge 3 it prints after indices 2, 5 and 8.
			if (i > 0 && (i + 1) % edge == 0) {
				Debug.Log (rows);
				rows = string.Empty;
			}
		}
		Debug.Log ("---------------------------------------------------\n");
	}

}
