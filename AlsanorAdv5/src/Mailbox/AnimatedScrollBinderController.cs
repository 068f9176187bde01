/*
 * Builds one pooled container per scrollable controller under the content container, spawns into
 * it the view prefab registered for that controller's runtime type, and binds the two. Spawned
 * instances are tracked so Dispose returns views, then containers, to the pool's own transform.
 */
namespace Alsanor.Adv5.Mailbox
{
	using System;
	using System.Collections.Generic;
	using PathologicalGames;
	using UnityEngine;
	using Alsanor.Adv5.Core;

	public class AnimatedScrollBinderController : IDisposable
	{
		private readonly GameObject viewContainerPrefab;
		private readonly GameObject contentContainer;
		private readonly SpawnPool viewPool;

		private readonly List<Transform> viewContainers = new List<Transform>();
		private readonly List<MonoBehaviour> views = new List<MonoBehaviour>();

		public AnimatedScrollBinderController(GameObject contentContainer, GameObject viewContainerPrefab, SpawnPool viewPool)
		{
			this.contentContainer = contentContainer;
			this.viewContainerPrefab = viewContainerPrefab;
			this.viewPool = viewPool;
			// Done once on the prefab object, before any container is spawned from it.
			this.viewContainerPrefab.GetComponent<Animator>().runtimeAnimatorController = null;
		}

		public void CreateViewsAndBindControllers(List<IScrollableController> controllers, Dictionary<Type, MonoBehaviour> map)
		{
			controllers.ForEachWithIndex((controller, index) =>
			{
				var container = this.SpawnViewContainer();
				// Lookup is by exact runtime type; a type missing from the map throws
				// KeyNotFoundException.
				var view = this.SpawnView(map[controller.GetType()], container);
				controller.Bind(view);
			});
		}

		private Transform SpawnViewContainer()
		{
			Transform containerTransform = this.viewPool.Spawn(this.viewContainerPrefab.transform, this.contentContainer.transform);
			containerTransform.gameObject.SetActive(true);
			this.viewContainers.Add(containerTransform);
			return containerTransform;
		}

		private MonoBehaviour SpawnView(MonoBehaviour viewPrefab, Transform parent)
		{
			var viewTransform = this.viewPool.Spawn(viewPrefab.transform, parent);
			// The component is fetched by the prefab component's concrete type.
			var view = (MonoBehaviour) viewTransform.GetComponent(viewPrefab.GetType());
			view.gameObject.SetActive(true);
			this.views.Add(view);
			return view;
		}

		public void Dispose()
		{
			this.DespawnViews();
			this.DespawnViewContainers();
		}

		private void DespawnViews()
		{
			foreach (var view in this.views)
			{
				this.viewPool.Despawn(view.transform, this.viewPool.gameObject.transform);
			}
			this.views.Clear();
		}

		private void DespawnViewContainers()
		{
			foreach (var containerTransform in this.viewContainers)
			{
				this.viewPool.Despawn(containerTransform, this.viewPool.gameObject.transform);
			}
			this.viewContainers.Clear();
		}
	}
}
