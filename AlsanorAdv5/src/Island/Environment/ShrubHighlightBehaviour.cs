/*
 * Plays a shrub's highlight effect and relays each render of its object to a subscriber. Highlight
 * waits a random 0 to 1 seconds, fires the burst trigger on the particle animator, then bounces
 * the sprite's vertical scale; the chain is cancelled together with this GameObject.
 */
using UnityEngine;
using System;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using DG.Tweening;

namespace Alsanor.Adv5.Island.Environment {
    public class ShrubHighlightBehaviour : MonoBehaviour{
      /// <summary>
      /// Starts as a no-op, so handlers can be added with += and invoked without a null check.
      /// </summary>
      public Action OnRenderAction = () => {};
      
      private SpriteRenderer spriteRenderer;
      public GameObject shrubParticles;
      private Animator highlightAnimator;

      private static readonly int BurstTrigger = Animator.StringToHash("burst");

      private void Awake(){
        spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
      }

      private void OnWillRenderObject(){
        OnRenderAction.SafeInvoke();
      }

      public void Highlight(){
        if (highlightAnimator == null) {
          // Looked up lazily on the first Highlight, then reused.
          highlightAnimator = shrubParticles.GetComponentInChildren<Animator> ();
        }
        Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Yield(new WaitForSeconds (UnityEngine.Random.value)), () => highlightAnimator.SetTrigger (BurstTrigger)), () => ItemBounceTween()).StartAndCatch(new GameObjectCancelationToken(gameObject));
      }

      private void ItemBounceTween() {
        var shrubTween = DOTween.Sequence();
        shrubTween.Append(spriteRenderer.transform.DOScaleY(1.2f, 0.4f));
        // Append returns the sequence, so OutBounce eases the whole rise-and-fall sequence, not
        // just the second step.
        shrubTween.Append(spriteRenderer.transform.DOScaleY(1f, 0.5f)).SetEase(Ease.OutBounce);
      }

      private void OnDestroy ()
      {
        OnRenderAction = null;
      }
    }

}
