/*
 * Flies pooled reward particle prefabs (doobers) from one screen point to another, then despawns
 * them. SpawnAndPlayDooberEffect maps both points through the canvas camera, spawns the template
 * whose Name matches the resource type, optionally reskins its particles, raises a shared input
 * blocker, and chains the flight, a closing flash callback, cleanup and blocker release into one
 * future. The future list and the activeDoobers map are shared state:
 * AwaitDooberAnimationsComplete polls the list, and CompleteAllDooberAnimations tears everything
 * down. Init must run first, since it creates the list and the particle controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;
using Random = UnityEngine.Random;

namespace Alsanor.Adv5.Core
{
	public class DooberUIController : SceneController<DooberUIController, DooberUIRoot>
	{
		#region Coroutine/Thread members
		/// <summary>
		/// One entry per started effect; an entry leaves when the coroutine returned for it
		/// finishes or the whole list is cleared. Null until Init.
		/// </summary>
		List<Future<object>> dooberEffectsFutures;
		#endregion

		#region Member variables
		private readonly Log Log = Log.Logger<DooberUIController>();

		private readonly PathologicalGames.SpawnPool DooberPool = PathologicalGames.PoolManager.Pools["DooberPool"];
		private DooberParticlesController particleController;
		/// <summary>
		/// Running effects that asked to block input; the blocker stays active while this is above
		/// zero, so two overlapping blocking effects keep it up until the second ends.
		/// </summary>
		private int uiBlockerCount;
		/// <summary>
		/// Each spawned doober not yet cleaned up, mapped to its pending flash timer, or to null
		/// when no flash callback was given.
		/// </summary>
		private Dictionary<DooberViewBase, Future<object>> activeDoobers = new Dictionary<DooberViewBase, Future<object>>();
		#endregion

		#region Dependencies
		[Inject]
		public HudViewControllerService HudViewControllerService { private get; set; }
		#endregion

		#region Public methods
		public override IEnumerator Init()
		{
			dooberEffectsFutures = new List<Future<object>>();
			particleController = new DooberParticlesController(SceneRoot.ObjectPool, SceneRoot.ParticleGameObject);

			return base.Init();
		}

		public override void Dispose()
		{
			foreach (var dooberEffectsFuture in dooberEffectsFutures)
				dooberEffectsFuture.SafeDispose();

			dooberEffectsFutures.Clear();

			particleController.SafeDispose();
			base.Dispose();
		}

		/// <param name="fromScreen">The screen position to spawn from</param>
		/// <param name="toScreen">The screen position to flyby to</param>
		/// <param name="overrideSprite"> If a sprite is provided, this sprite will be used instead of the default. </param>
		public IEnumerator SpawnAndPlayDooberEffect(Vector2 fromScreen, Vector2 toScreen, DooberFlyConfig config, Action<ResourceType, bool> onFlashResource, Sprite overrideSprite = null, ICancellationToken cancellationToken = null)
		{
			var camera = SceneRoot.Canvas.worldCamera;
			var from = ToWorld(fromScreen, camera);
			var to = ToWorld(toScreen, camera);
			var doober = SpawnAndAddDoober(config, @from);

			if (overrideSprite != null)
				ApplyOverrideSprite(overrideSprite, doober, config);

			// Raised before the chain starts; the release is the chain's last step, and
			// CompleteAllDooberAnimations resets it directly.
			EnableTouchBlockerIfNeeded(config);

			// Steps run in order: the flight, with the flash timer running alongside, then
			// onFlashResource with false, then despawn and removal from activeDoobers, then
			// blocker release.
			var dooberEffectsFuture = PlayDooberEffects(doober, to, config.ShowFlourish, config.KeepCollision, config.ContinueSimulation, onFlashResource, cancellationToken)
				.ContinueWith(() => InvokeOnFlashResource(onFlashResource, doober))
				.ContinueWith(() => CleanupAndRemoveDoober(doober))
				.ContinueWith(() => DisableTouchBlockerIfNeeded(config))
				.StartAndCatch();

			dooberEffectsFutures.Add(dooberEffectsFuture);

			// Return a blocking coroutine that awaits the effect
			// and then removes its future, the list can only get cleared by the controller explicitly.
			return dooberEffectsFuture.Await().ContinueWith(() => dooberEffectsFutures.Remove(dooberEffectsFuture));
		}

		/// <summary>
		/// Checks once per frame and ends on the first frame where no listed future is still
		/// running; with an empty list it ends at once.
		/// </summary>
		public IEnumerator AwaitDooberAnimationsComplete()
		{
			while (dooberEffectsFutures.Any(f => f != null && !f.IsCompleted))
			{
				yield return null;
			}
		}

		/// <summary>
		/// Teardown order: particle tweens are completed, each flash timer is disposed and each
		/// active doober despawned, the effect futures are cancelled, and the blocker count is
		/// forced to zero however many effects held it.
		/// </summary>
		public void CompleteAllDooberAnimations()
		{
			particleController.CompleteAllParticleTweens();

			foreach (var doober in activeDoobers)
			{
				doober.Value.SafeDispose();
				CleanupDooberView(doober.Key);
			}

			activeDoobers.Clear();

			foreach (var dooberEffectsFuture in dooberEffectsFutures)
				dooberEffectsFuture.Cancel();

			dooberEffectsFutures.Clear();

			ForceDisableTouchBlocker();
		}

		/// <summary>
		/// Matches on each template's DooberResource.Type, unlike the Name match used when
		/// spawning; with no match the amount comes back unchanged, so 7 stays 7.
		/// </summary>
		public int GetDooberParticleCount(ResourceType dooberResourceType, int amount)
		{
			DooberViewBase doober = SceneRoot.Doobers.Find(x => x.DooberResource.Type == dooberResourceType);
			return doober != null ? doober.GetDooberParticleAmountByResourceAmount(amount) : amount;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// The timer calls onFlashResource with true after TweenDuration plus the flourish time,
		/// e.g. with the defaults 0.8 + 0.5 = 1.3 s, or 0.8 s without flourish. Only the timer
		/// receives the cancellation token; the particle flight does not.
		/// </summary>
		private IEnumerator PlayDooberEffects(DooberViewBase doober, Vector3 to, bool showFlourish, bool keepCollision, bool continueSimulation, Action<ResourceType, bool> onFlashResource, ICancellationToken cancellationToken)
		{
			var flourishDuration = showFlourish ? doober.FlourishDuration : 0f;
			if (onFlashResource != null)
			{
				var startFlashDelay = doober.TweenDuration + flourishDuration;

				activeDoobers[doober] = WaitThenPerformAction(startFlashDelay,
					() => onFlashResource.Invoke(doober.DooberResource.Type, true)).StartAndCatch(cancellationToken);
			}
			return particleController.PlayEffect(doober, to, showFlourish, keepCollision, continueSimulation);
		}

		private DooberViewBase SpawnAndAddDoober(DooberFlyConfig config, Vector3 from)
		{
			var doober = SpawnDooberByType(config.Resource.Type, from, config.SortingOrder);
			doober.DooberResource = config.Resource;

			// Stored with a null timer first; PlayDooberEffects fills it in when a flash callback
			// exists.
			activeDoobers.Add(doober, null);
			Log.Info("adding {0}", doober.name);
			return doober;
		}

		private void CleanupAndRemoveDoober(DooberViewBase doober)
		{
			Log.Info("removing {0}", doober.name);
			activeDoobers.Remove(doober);
			CleanupDooberView(doober);
		}

		/// <summary>
		/// Pairs with the timer's true call; the null check covers effects started without a
		/// callback, which still reach this step.
		/// </summary>
		private void InvokeOnFlashResource(Action<ResourceType, bool> onFlashResource, DooberViewBase doober)
		{
			onFlashResource?.Invoke(doober.DooberResource.Type, false);
		}
		
		[SuppressMessage("ReSharper", "SuspiciousTypeConversion.Global")]
		private void ApplyOverrideSprite(Sprite overrideSprite, DooberViewBase doober, DooberFlyConfig config)
		{
			var effectsParticleRenderer = doober.ParticleSystem.GetComponent<ParticleSystemRenderer>();
			var particleCustomMaterial = effectsParticleRenderer.material;

			particleCustomMaterial.mainTexture = overrideSprite.texture;
			// Offset and scale turn the sprite's pixel rect into UVs of its texture: a 64×64
			// sprite at (128, 0) in a 512×256 atlas gives offset (0.25, 0) and scale (0.125,
			// 0.25).
			particleCustomMaterial.mainTextureOffset = new Vector2(overrideSprite.textureRect.x / overrideSprite.texture.width, overrideSprite.textureRect.y / overrideSprite.texture.height);
			particleCustomMaterial.mainTextureScale = new Vector2(overrideSprite.textureRect.size.x / overrideSprite.texture.width, overrideSprite.textureRect.size.y / overrideSprite.texture.height);

			if (config.IsMeshRenderer)
			{
				// Mesh mode draws CreateMesh's quad sized to the sprite's world bounds, with the
				// pivot taken from those bounds; otherwise particles render as billboards.
				effectsParticleRenderer.mesh = CreateMesh(overrideSprite);
				effectsParticleRenderer.renderMode = ParticleSystemRenderMode.Mesh;
				effectsParticleRenderer.pivot = new Vector3(-overrideSprite.bounds.size.x, 0, overrideSprite.bounds.size.y);
			}
			else
			{
				effectsParticleRenderer.renderMode = ParticleSystemRenderMode.Billboard;
			}
		}

		private void EnableTouchBlockerIfNeeded(DooberFlyConfig config)
		{
			if (config.BlockInput)
			{
				if (uiBlockerCount == 0)
					this.SceneRoot.UIBlocker.SetActive(true);

				uiBlockerCount++;
			}
		}

		private void DisableTouchBlockerIfNeeded(DooberFlyConfig config)
		{
			// The count check keeps a release arriving after ForceDisableTouchBlocker reset the
			// count from going negative.
			if (config.BlockInput && uiBlockerCount > 0)
			{
				uiBlockerCount--;
				if (uiBlockerCount == 0)
					this.SceneRoot.UIBlocker.SetActive(false);
			}
		}

		private void ForceDisableTouchBlocker()
		{
			this.uiBlockerCount = 0;
			this.SceneRoot.UIBlocker.SetActive(false);
		}

		private IEnumerator WaitThenPerformAction(float time, Action onComplete)
		{
			yield return new WaitForSeconds(time);

			onComplete?.Invoke();
		}

		private Vector3 ToWorld(Vector2 screen, Camera camera)
		{
			return camera.ScreenToWorldPoint(screen);
		}

		private int GetParticleSystemSortingOrder(int sortingOrder)
		{
			//This is used for a calculation for z position based off the sorting order which is why the
			//particle system uses a higher sorting order than the UI that will be spawning it.
			return sortingOrder + 1;
		}

		private DooberViewBase SpawnDooberByType(ResourceType type, Vector3 from, int sortingOrder)
		{
			var doober = GetDooberByResourceType(type);
			return this.SpawnDoober(doober.gameObject, from, SceneRoot.Canvas.transform, sortingOrder);
		}

		private DooberViewBase SpawnDoober(GameObject doober, Vector3 from, Transform parent, int sortingOrder)
		{
			// Parenting keeps local values, so the world position is set again afterwards and
			// local z is zeroed, putting the doober in the canvas plane whatever the camera depth.
			Transform tDoober = DooberPool.Spawn(doober, from, Quaternion.identity);
			tDoober.SetParent(parent, false);
			tDoober.position = from;
			tDoober.localPosition = new Vector3(tDoober.localPosition.x, tDoober.localPosition.y, 0.0f);

			SetSortingOrderOnParticleSystems(tDoober, sortingOrder);

			return tDoober.GetComponent<DooberViewBase>();
		}

		private void CleanupDooberView(DooberViewBase doober)
		{
			// Turns off the HUD icon flash for the doober's resource when a controller exists for
			// it, then returns the instance to the pool under ObjectPool.
			if (HudViewControllerService.HasController(doober.DooberResource.Type))
			{
				var controller = HudViewControllerService.GetController(doober.DooberResource.Type);
				controller.FlashIcon(false);
			}

			DooberPool.Despawn(doober.transform);
			doober.transform.SetParent(SceneRoot.ObjectPool, false);
		}

		private DooberViewBase GetDooberByResourceType(ResourceType type)
		{
			// Compares Name (class name without "Doober" unless resourceName is set) with the enum
			// value's name; a value named Coin would find CoinDoober. Throws when nothing matches.
			var doober = SceneRoot.Doobers.Find(item => item.Name == type.ToString());

			if (doober != null)
				return doober;

			throw new Exception("Could not get doober for currency type: " + type);
		}

		private void SetSortingOrderOnParticleSystems(Transform parent, int sortingOrder)
		{
			var particleSystems = parent.GetComponentsInChildren<ParticleSystem>();
			foreach (var particleSystem in particleSystems)
			{
				Renderer renderer = particleSystem.GetComponent<Renderer>();
				renderer.sortingOrder = GetParticleSystemSortingOrder(sortingOrder);
			}
		}

		/// <summary>
		/// Builds an XY-plane quad from the origin to the sprite's world width and height, two
		/// triangles facing -Z, with UVs spanning 0 to 1 so the material's offset and scale select
		/// the sprite region.
		/// </summary>
		private Mesh CreateMesh(Sprite sprite)
		{
			float width;
			float height;
			width = sprite.bounds.size.x;
			height = sprite.bounds.size.y;

			var mesh = new Mesh();
			mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(width, 0, 0), new Vector3(0, height, 0), new Vector3(width, height, 0) };
			mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
			mesh.normals = new[] { -Vector3.forward, -Vector3.forward, -Vector3.forward, -Vector3.forward };
			mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			return mesh;
		}
		#endregion
	}
}
