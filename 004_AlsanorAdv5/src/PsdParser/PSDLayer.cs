namespace PsdParser
{
	/// <summary>
	/// One layer of a layered image file: its name, its bounds in pixels, and whether it is a
	/// group (folder) of other layers.
	/// </summary>
	public class PSDLayer
	{
		public string name;
		public PSDRect rect;
		public bool isGroup;

		public bool IsLayerGroup()
		{
			return isGroup;
		}
	}
}
