namespace ColorGarden
{
	/// <summary>
	/// Mutable reference type, like Coords2D, with a height.
	/// </summary>
	public class Coords3D
	{
		public int x;
		public int y;
		public int z;
	}
}
