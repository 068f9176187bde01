/*
 * Bends TextMeshPro glyphs along an AnimationCurve, in edit mode too. A coroutine is restarted on
 * Start and OnEnable and disposed on OnDisable. It rebuilds the mesh when text properties,
 * CurveScale or the curve's second key change. It then lifts and rotates each visible character's
 * quad to follow the scaled curve.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	
	[RequireComponent(typeof(TextMeshProUGUI))]
	[ExecuteInEditMode]
	public class CurvedText : MonoBehaviour
	{
	
		public float CurveScale = 1f;
		public TextMeshProUGUI TextComponent;
		public AnimationCurve VertexCurve;
		
		private Future<object> future;
		
		
		private void Start()
		{    
			// Disposing the previous future first keeps only one warping loop alive when both
			// Start and OnEnable run.
			DisposableExtension.SafeDispose(future);
			future = Coroutines.Start(
				Coroutines.Catch(WarpText(), (Error) => { }),
				GameObjectCancelation.CreateCancelationToken(gameObject));
		}
		
		private void OnEnable(){
			DisposableExtension.SafeDispose(future);
			future = Coroutines.Start(
				Coroutines.Catch(WarpText(), (Error) => { }),
				GameObjectCancelation.CreateCancelationToken(gameObject));
		}
		
		private void OnDisable(){
			DisposableExtension.SafeDispose(future);
		}

		 private IEnumerator WarpText() {
			if (TextComponent == null || VertexCurve == null) {
				yield break;
			}
			
			// ClampForever makes inputs outside 0..1 return the end values, which matters because
			// the sample point can pass 1 slightly.
			VertexCurve.preWrapMode = WrapMode.ClampForever;
			VertexCurve.postWrapMode = WrapMode.ClampForever;
			TextComponent.havePropertiesChanged = true;
			
			float currentCurveScale = CurveScale;
			AnimationCurve currentCurve = CopyAnimationCurve(VertexCurve);
			
			while (true)
			{
				if (TextComponent == null || VertexCurve == null)
				{
					break;
				}
				
				// Only the second key's value is compared, so other curve edits go unnoticed until
				// something else triggers a rebuild.
				if (!TextComponent.havePropertiesChanged && currentCurveScale == CurveScale &&
				    currentCurve.keys[1].value == VertexCurve.keys[1].value)
				{
					yield return null;
					continue;
				}
				
				currentCurveScale = CurveScale;
				currentCurve = CopyAnimationCurve(VertexCurve);

				// ForceMeshUpdate regenerates flat vertices, so each pass bends the unmodified
				// layout instead of compounding earlier rotations.
				TextComponent.ForceMeshUpdate();
				var textInfo = TextComponent.textInfo;
				var characterCount = textInfo.characterCount;
				if (characterCount == 0)
				{
					continue;
				}

				var boundsMinX = TextComponent.bounds.min.x;
				var boundsMaxX = TextComponent.bounds.max.x;

				for (var i = 0; i < characterCount; i++)
				{
					if (!textInfo.characterInfo[i].isVisible)
					{
						continue;
					}
					var vertexIndex = textInfo.characterInfo[i].vertexIndex;
					var materialReferenceIndex = textInfo.characterInfo[i].materialReferenceIndex;
					var vertices = textInfo.meshInfo[materialReferenceIndex].vertices;
					// The pivot is the glyph's horizontal center on its baseline, and the quad is
					// shifted so this point sits at the origin before rotating.
					Vector3 offset = new Vector2((vertices[vertexIndex].x + vertices[vertexIndex + 2].x) / 2, textInfo.characterInfo[i].baseLine);
	 
					vertices[vertexIndex] += -offset;
					vertices[vertexIndex+1] += -offset;
					vertices[vertexIndex+2] += -offset;
					vertices[vertexIndex+3] += -offset;
 
					// This is the normalized horizontal position: with bounds -100..100 and a
					// center at 50 it gives 0.75.
					var zeroToOneX = (offset.x - boundsMinX) / (boundsMaxX-boundsMinX); 
					var zeroToOneXPlusSmallDiff = zeroToOneX + 0.0001f;
					
					var curveValue1 = VertexCurve.Evaluate(zeroToOneX) * CurveScale;
					var curveValue2 = VertexCurve.Evaluate(zeroToOneXPlusSmallDiff) * CurveScale;

					var helperVector3Up = new Vector3(1, 0, 0);
					var currentCharPosition = new Vector3(zeroToOneXPlusSmallDiff*(boundsMaxX-boundsMinX) + boundsMinX, curveValue2);

					// The chord from the curve at x to the curve at x plus 0.0001 approximates the
					// tangent, and its angle from +X becomes the glyph's rotation.
					var directionOfTransformationPathSegment = currentCharPosition - new Vector3(offset.x, curveValue1);
					float dotProduct = Vector3.Dot(helperVector3Up, directionOfTransformationPathSegment.normalized);
					var angleBetweenTwoVectors = Mathf.Acos(dotProduct) * Mathf.Rad2Deg;
 
					var crossProduct = Vector3.Cross(helperVector3Up, directionOfTransformationPathSegment);
					// Acos only yields 0..180 degrees, so a non-positive cross z (a downward
					// slope) maps to 360 minus the angle.
					var finalAngle = crossProduct.z > 0 ? angleBetweenTwoVectors : 360 - angleBetweenTwoVectors;

					// Rotate about the origin, then raise by the curve value; adding the offset
					// back restores the glyph's horizontal place.
					var matrix = Matrix4x4.TRS(new Vector3(0, curveValue1, 0), Quaternion.Euler(0, 0, finalAngle), Vector3.one);
					vertices[vertexIndex] = matrix.MultiplyPoint3x4(vertices[vertexIndex]);
					vertices[vertexIndex+1] = matrix.MultiplyPoint3x4(vertices[vertexIndex+1]);
					vertices[vertexIndex+2] = matrix.MultiplyPoint3x4(vertices[vertexIndex+2]);
					vertices[vertexIndex+3] = matrix.MultiplyPoint3x4(vertices[vertexIndex+3]);
 
					vertices[vertexIndex] += offset;
					vertices[vertexIndex+1] += offset;
					vertices[vertexIndex+2] += offset;
					vertices[vertexIndex+3] += offset;
				}
				
				//Update Geometry
				TextComponent.UpdateVertexData();
				
				yield return AwaitConstants.WaitTenthSecond;
			}
		    
		}
		
		private AnimationCurve CopyAnimationCurve(AnimationCurve curve) {
			return new AnimationCurve {keys = curve.keys};
		}
	}
}
