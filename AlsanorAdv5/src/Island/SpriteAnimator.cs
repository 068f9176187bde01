/*
 * Cycles a SpriteRenderer through a sprite array on a coroutine, at Fps frames per second,
 * following a frame-index sequence built from the animation type. Play stores the sprites and
 * config, rebuilds the sequence and pause, then restarts through OnEnable; OnEnable is also what
 * resumes the loop when the object is re-enabled. The coroutine shows a frame and waits 1/Fps
 * seconds; after the last index of the sequence it waits the configured pause and starts over.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteAnimator : MonoBehaviour
    {
        public SpriteRenderer SpriteRenderer;

        [SerializeField] private int Fps = 12;

        private IsoItemAnimationType animationType;
        private int index;
        private int[] indices;

        private Sprite[] sprites;
        private YieldInstruction waitForSeconds;
        private YieldInstruction pauseForSeconds;

        /// <summary>
        /// Starts the animation. If the Animator is active already,
        /// it will be restarted with the new values
        /// </summary>
        /// <param name="sprites">array of sprites to animate</param>
        /// <param name="config">frames per second, pause and type for the animation-sequence</param>
        public void Play(Sprite[] sprites, IsoItemConfig.AnimationConfig config)
        {
            // An empty array leaves any running animation untouched.
            if (sprites.Length == 0) {
                return;
            }

            StopAllCoroutines();

            this.sprites = sprites;
            animationType = config.Type;
            Fps = config.Fps;
            index = 0;

            InitSequence(config.PauseInSeconds);

            // restart the animation
            OnEnable();
        }

        private void OnEnable()
        {
            // Skipped until Play has supplied sprites, and while the object is inactive, since a
            // coroutine cannot start on an inactive object.
            if (sprites == null || sprites.Length <= 0 || !gameObject.activeInHierarchy)
            {
                return;
            }

            // The wait is rebuilt here because Play may have changed Fps; for example, 12 fps
            // waits about 0.083 seconds per frame.
            waitForSeconds = new WaitForSeconds(1F / Fps);
            StopAllCoroutines();
            StartCoroutine(UpdateRoutine());
        }

        private IEnumerator UpdateRoutine()
        {
            while (true)
            {
                var frame = indices[index];
                SpriteRenderer.sprite = sprites[frame];
                yield return waitForSeconds;

                index++;
                if (index >= indices.Length)
                {
                    index = 0;
                    yield return pauseForSeconds;
                }
            }

            // ReSharper disable once IteratorNeverReturns
        }

        private void InitSequence(int pause)
        {
            if (animationType == IsoItemAnimationType.Yoyo)
            {
                indices = YoyoSequence();
            }
            else if (animationType == IsoItemAnimationType.Reverse)
            {
                indices = ReverseSequence();
            }
            else if (animationType == IsoItemAnimationType.Clock)
            {
                indices = ClockSequence();
            }
            else
            {
                indices = LoopSequence();
            }
            pauseForSeconds = new WaitForSeconds(pause);
        }

        private int[] YoyoSequence()
        {
            var array = new List<int>();

            for (var i = 0; i < sprites.Length; i++)
            {
                array.Add(i);
            }

            // Yoyo repeats both end frames: with 3 sprites the sequence is 0,1,2,2,1,0.
            for (var i = sprites.Length - 1; i >= 0; i--)
            {
                array.Add(i);
            }

            return array.ToArray();
        }

        private int[] ReverseSequence()
        {
            var array = new List<int>();

            for (var i = 0; i < sprites.Length; i++)
            {
                array.Add(i);
            }

            // Reverse runs forward and then back without repeating either end: with 4 sprites it
            // is 0,1,2,3,2,1, so the loop returns to 0 without a doubled frame.
            for (var i = sprites.Length - 2; i > 0; i--)
            {
                array.Add(i);
            }

            return array.ToArray();
        }

        private int[] ClockSequence()
        {
            // Shows one frame for the current local hour on a 12-hour dial: 15:00 gives frame 3,
            // and an hour past the last sprite falls back to frame 0.
            var frame = DateTime.Now.Hour;

            if (frame >= 12) {
                frame -= 12;
            }

            if (frame < 0 || frame > sprites.Length - 1) {
                return new int[1];
            }

            return new[] {frame};
        }

        private int[] LoopSequence()
        {
            var array = new List<int>();

            for (var i = 0; i < sprites.Length; i++)
            {
                array.Add(i);
            }

            return array.ToArray();
        }
    }
}
