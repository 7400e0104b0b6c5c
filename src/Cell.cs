/*
 * Holds one board cell: its color index, its grid position read through x and y, a processed flag,
 * and the scene object that shows it.
 */
using UnityEngine;

public class Cell
{
	public GameObject go;

	private Point p;

	public int col;

	public int processed;

	public Cell(int col, Point p)
	{
		this.p = p;
		this.col = col;
		processed = 0;
	}

	public int x()
	{
		return p.x;
	}

	public int y()
	{
		return p.y;
	}

	public void show()
	{
		Debug.Log("======== [ CELL ] ==========");
		Debug.Log("Color: " + col);
		p.show();
		Debug.Log("============================");
	}

	/// <summary>
	/// Compares position only; color is ignored.
	/// </summary>
	public bool IsEqual(Cell cell)
	{
		return cell.x() == x() && cell.y() == y();
	}

	public void MakeProcessed()
	{
		processed = 1;
	}

	public bool IsProcessed()
	{
		return processed == 1;
	}
}
