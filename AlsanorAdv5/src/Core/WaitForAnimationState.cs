/*
 * Lets coroutines wait until an AnimationEventDispatcher reports a given state index. Every
 * reported index is cast to T and added to a history, so Await also finishes for a state that was
 * reached earlier and then left. Reset restores the default state and empties the history.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Adv5.Core {
	public class WaitForAnimationState<T> : IDisposable where T : struct, IConvertible {
		private readonly AnimationEventDispatcher eventDispatcher;
		private readonly List<T> animationStateHistory = new List<T>(20);
		private T currentAnimationState;
		private T defaultAnimationState;

		public WaitForAnimationState(AnimationEventDispatcher eventDispatcher, T defaultState) {
			this.eventDispatcher = eventDispatcher;
			defaultAnimationState = defaultState;
			currentAnimationState = defaultState;
			this.eventDispatcher.OnIndexedAction += OnIndexedAction;
		}

		public void Dispose() {
			eventDispatcher.SafeDispose();
			animationStateHistory.Clear();
		}

		public IEnumerator Await(T expected) {
			// Checks once per yield, which is once per frame in a Unity coroutine.
			while(!HasState(expected) && !animationStateHistory.Contains(expected)) {
				yield return null;
			}
		}

		public bool HasState(T expected) {
			return currentAnimationState.Equals(expected);
		}

		public void Reset() {
			currentAnimationState = defaultAnimationState;
			animationStateHistory.Clear();
		}

		private void OnIndexedAction(int index) {
			// Unboxing succeeds only if T is int or an enum based on int; otherwise it throws
			// InvalidCastException.
			currentAnimationState = (T)(object)index;
			if(!animationStateHistory.Contains(currentAnimationState)) {
				animationStateHistory.Add(currentAnimationState);
			}
		}
	}
}
