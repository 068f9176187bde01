using System;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	/// <summary>
	/// The items of a scene built from its layout asset, laid out in rows from the top left over a
	/// width: each with its picture and a collider of the item's size that takes taps. The
	/// hidden-object, adventure, spot-the-difference and time-attack scenes build theirs so.
	/// </summary>
	public static class SceneItemRows
	{
		/// <summary>
		/// The place of the index-th item in the rows.
		/// </summary>
		public static Vector3 Place(int index, float width, float itemSize)
		{
			var columns = Mathf.Max(1, (int)(width / (itemSize * 1.5f)));
			return new Vector3((index % columns + 0.75f) * itemSize * 1.5f, Screen.height - (index / columns + 1) * itemSize * 1.5f, 0f);
		}

		/// <summary>
		/// The item under parent at position; addItem puts its scene item on it.
		/// </summary>
		public static T Create<T>(Transform parent, string name, Vector3 position, float itemSize, Func<GameObject, T> addItem)
			where T : SceneItem
		{
			var root = new GameObject(name);
			root.transform.SetParent(parent, false);
			root.transform.position = position;
			var picture = new GameObject("item");
			picture.transform.SetParent(root.transform, false);
			picture.AddComponent<SpriteRenderer>();
			var colliderObject = new GameObject("collider");
			colliderObject.transform.SetParent(root.transform, false);
			var collider = colliderObject.AddComponent<BoxCollider2D>();
			collider.size = new Vector2(itemSize, itemSize);

			var sceneItem = addItem(root);
			sceneItem.Root = root;
			sceneItem.Item = picture;
			sceneItem.Collider = collider;
			return sceneItem;
		}
	}
}
