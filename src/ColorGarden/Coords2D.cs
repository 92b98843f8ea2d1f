/*
 * Mutable pair of integer x and y coordinates.
 */
using UnityEngine;

namespace ColorGarden
{
	public class Coords2D
	{
		public int x;
		public int y;
	}
}
