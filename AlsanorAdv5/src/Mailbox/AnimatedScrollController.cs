/*
 * Acts as a facade over two helpers. The binder controller creates item views from a content
 * container, prefab and pool and binds scrollable controllers to them. The behaviour controller
 * handles scroll motion, scale and index focusing against a camera. Init must run before any other
 * call, because every other method uses the helpers it creates. Setup can be called again to
 * rebind a new list of controllers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Mailbox
{
    public class AnimatedScrollController : IDisposable
    {
        private AnimatedScrollBehaviourController behaviourController;
        private AnimatedScrollBinderController binderController;

        public void Init(AnimatedScrollBehaviourView view, Camera camera)
        {
            // The binder uses the view's content container, container prefab and pool to build one
            // view per scrollable controller.
            binderController = new AnimatedScrollBinderController(view.ContentContainer, view.ScrollContainerPrefab, view.Pool);

            behaviourController = new AnimatedScrollBehaviourController(view, camera);
        }

        public void Setup(List<IScrollableController> controllers, Dictionary<Type, MonoBehaviour> map)
        {
            // The binder's previous state is disposed before the new controllers are bound, and
            // the behaviour is then set up again for the new content.
            binderController.SafeDispose();
            binderController.CreateViewsAndBindControllers(controllers, map);

            behaviourController.Setup();
        }

        public void Update()
        {
            behaviourController.Update();
        }

        public void UpdateScale(Vector3 scale)
        {
            // Only the x component is passed on, so a uniform scale is assumed.
            behaviourController.SetScale(scale.x);
        }

        public void Dispose()
        {
            behaviourController.SafeDispose();
            binderController.SafeDispose();
        }

        public bool IsScrolling()
        {
            return behaviourController.IsScrolling();
        }

        public void Hide()
        {
            behaviourController.Hide();
        }

        public void Display()
        {
            behaviourController.Display();
            // Update runs straight after Display so that positions are refreshed in the same frame
            // the scroll becomes visible.
            Update();
        }

        public int GetCurrentIndex()
        {
            return behaviourController.GetCurrentIndex();
        }

        public void FocusOnIndex(int index, float offset = 0f)
        {
            behaviourController.FocusOnIndex(index, offset);
        }

        /// <summary>
        /// This returns the behaviour's coroutine, so a caller can yield on it until the animation
        /// to the index ends.
        /// </summary>
        public IEnumerator AnimateToIndexAndWait(int index)
        {
            return behaviourController.AnimateToIndexAndWait(index);
        }

        public void AnimateToIndex(int index)
        {
            behaviourController.AnimateToIndex(index);
        }

        public IEnumerator CloseGapAtIndex(int index)
        {
            return behaviourController.CloseGapAtIndex(index);
        }
    }
}
