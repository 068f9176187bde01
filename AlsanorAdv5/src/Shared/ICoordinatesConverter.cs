/*
 * Converts a world position into either a tweenable UI position or a screen position.
 */
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
	public interface ICoordinatesConverter
	{
		Vector2 GetTweenableUIPosition(Vector3 worldPosition);
		Vector2 ToScreenPosition(Vector3 worldPosition);
	};
}
