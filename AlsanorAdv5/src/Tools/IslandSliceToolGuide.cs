#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace Alsanor.Adv5.Tools
{
	[ExecuteInEditMode]
	public class IslandSliceToolGuide: MonoBehaviour
	{
		/// <summary>
		/// The tile grid is drawn fainter than the guide grid (alpha 0.2 vs 0.6).
		/// </summary>
		readonly Color TileGridColor = new Color(1f, 1f, 1f, 0.2f);
		readonly Color GuideGridColor = new Color(1f, 1f, 1f, 0.6f);

		const int Width = 8192;
		const int Height = 6144;
		const int StartX = -256;
		const int GuideSize = 2048;
	}
}
