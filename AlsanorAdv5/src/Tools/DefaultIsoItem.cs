#if UNITY_EDITOR
using Alsanor.Adv5.Island;
using Island;
using TMPro;
using UnityEditor;
using UnityEngine;
using UnityEngine.Rendering;

namespace Alsanor.Adv5.Tools
{
	[RequireComponent (typeof(IsoItemView))]
	[RequireComponent (typeof(SpriteRenderer))]
	public class DefaultIsoItem : MonoBehaviour
	{
		[HideInInspector]
		public TextMeshPro ItemId;
		public IsoItemView View;
		public GameObject GroundTile;
		public Transform TileContainer;
		public TextMeshPro Label;
		public SpriteRenderer SpriteRenderer;
		public IsoItemViewController IsoItemViewController;
	}
}
#endif
