/*
 * Stores a mutable integer grid coordinate and logs it for debugging.
 */
using UnityEngine;

public class Point
{
	public int x;

	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public void show()
	{
		Debug.Log($"Point: ({x}, {y})");
	}
}
