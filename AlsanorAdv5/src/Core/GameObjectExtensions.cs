/*
 * Helpers for creating, replacing and destroying components and GameObjects. Two shader swaps also
 * put Spine skeletons and sprites under the built-in Sprites/Default shader. Most removals use
 * deferred Destroy, so the removed objects still exist until the end of the current frame.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Coroutines;
using Spine.Unity;

namespace Alsanor.Adv5.Core {
	public static class GameObjectExtensions {

		public static void DestroyOwner(this Component component) {
			if(component != null && component.gameObject != null) {
				UnityEngine.Object.Destroy(component.gameObject);
			}
		}

		public static void AddOrReplace<T>(this GameObject gameObject) where T : Component {
			T o = gameObject.GetComponent<T>();

			// Destroy is deferred to the end of the frame, so the old component is still attached
			// when AddComponent adds the new one.
			if(o != null) {
				UnityEngine.Object.Destroy(o);
			}

			gameObject.AddComponent<T>();
		}

		public static void DestroyOwnerImmediate(this Component component) {
			if(component != null) {
				// The whole GameObject is removed at once rather than at the end of the frame,
				// unlike DestroyOwner.
				UnityEngine.Object.DestroyImmediate(component.gameObject);
			}
		}

		public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component {
			var instance = gameObject.GetComponent<T>();

			if(instance == null) {
				instance = gameObject.AddComponent<T>();
			}

			return instance;
		}

		public static void ReplaceSpineSkeletonShader(this GameObject gameObject) {
			var skeletonAnimations = gameObject.transform.GetComponentsInChildren<SkeletonAnimation>(true);

			foreach (SkeletonAnimation skeletonAnimation in skeletonAnimations) {
				var meshRenderer = skeletonAnimation.GetComponent<MeshRenderer>();
				// This edits sharedMaterials, so the shader change reaches every renderer that
				// shares those material assets, not only this skeleton.
				foreach (Material material in meshRenderer.sharedMaterials) {
					material.shader = Shader.Find("Sprites/Default");
				}
			}
		}

		public static void ReplaceDefaultSpriteShader(this GameObject gameObject) {
			var spriteRenderers = gameObject.transform.GetComponentsInChildren<SpriteRenderer>(true);
			// One new material is created and shared by all sprite renderers under the object,
			// inactive ones included.
			var material = new Material(Shader.Find("Sprites/Default"));

			foreach (SpriteRenderer spriteRenderer in spriteRenderers) {
				spriteRenderer.sharedMaterial = material;
			}
		}

		public static T CreateInstance<T>(this UnityEngine.Object obj, Transform parent) where T : UnityEngine.Object {
			// The cast uses as, so obj must really be a T for the intended object to be
			// instantiated.
			return UnityEngine.Object.Instantiate(obj as T, parent);
		}

		public static IEnumerator ActivateThenNextFrame(this GameObject gameObject) {
			gameObject.SetActive(true);
      
			// Takes a frame for the particle system to bootstrap.
			return AwaitConstants.WaitForEndOfFrame.Yield();
		}

		public static void RemoveComponentSafe(this GameObject gameObject, Type type) {
			// Does nothing when the object is null or carries no component of that type.
			if(gameObject != null) {
				var foundObject = gameObject.GetComponent(type);
				
				if(foundObject != null) {
					UnityEngine.Object.Destroy(foundObject);
				}
			}
		}
	}
}
