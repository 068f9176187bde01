/*
 * Shows exactly one object from a grid of result objects, chosen by two counters. Each counter
 * advances cyclically when any X or any Y blocker begins. The result list is read with countY
 * entries per X step, so it needs at least countX × countY items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    internal class MatrixComponent : AdventureComponent
    {
        private readonly List<GameObject> result;
        private int x;
        private int y;
        private readonly int countX;
        private readonly int countY;

        public MatrixComponent(List<BlockerComponent> inputX, List<BlockerComponent> inputY, List<GameObject> result)
        {
            this.result = result;
            countX = inputX.Count;
            countY = inputY.Count;
            // A value of -1 means that axis has had no input yet; UpdateResult treats it as 0.
            x = -1;
            y = -1;

            InitListeners(inputX, inputY);

            foreach (GameObject x in result)
            {
                x.SetActive(false);
            }
        }

        private void InitListeners(List<BlockerComponent> inputX, List<BlockerComponent> inputY)
        {
            foreach (BlockerComponent item in inputX)
            {
                item.OnBegin += OnBeginX;
            }

            foreach (BlockerComponent item in inputY)
            {
                item.OnBegin += OnBeginY;
            }
        }

        private void OnBeginX(AdventureComponent blocker)
        {
            // Wraps around. With countX of 3 the value goes -1, 0, 1, 2, 0. Division by zero
            // cannot happen because this handler is only subscribed when inputX has items.
            x++;
            x %= countX;

            UpdateResult();
        }

        private void OnBeginY(AdventureComponent blocker)
        {
            y++;
            y %= countY;

            UpdateResult();
        }

        private void UpdateResult()
        {
            foreach (GameObject obj in result)
            {
                obj.SetActive(false);
            }

            // Example: countY of 2, x of 1 and y of -1 give index 1 × 2 + 0 = 2.
            result[Mathf.Max(x, 0) * countY + Mathf.Max(y, 0)].SetActive(true);
        }
    }
}
