/*
 * Integer rectangle edges; width is right minus left, and height is bottom minus top.
 */
namespace PsdParser
{
	public struct PSDRect
	{
        public int left;
        public int top;
        public int right;
        public int bottom;

		public int width { get { return right - left; } }
		public int height { get { return bottom - top; } }
	}
}
