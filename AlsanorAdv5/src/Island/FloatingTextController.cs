using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Floating texts over the island ("+10" flowers over a placed item): each text is made from
    /// the view's prefab, follows its world position and rises; texts for the same place wait
    /// until the one before has risen. Before Init nothing can be shown and texts are queued.
    /// </summary>
    public class FloatingTextController : FloatingBaseController
    {
        private const float RiseDuration = 1.6f;
        private const float Spacing = 0.4f;

        private readonly Queue<KeyValuePair<Vector3, string>> queued = new Queue<KeyValuePair<Vector3, string>>();
        private FloatingTextView view;
        private Camera isoCamera;
        private Camera uiCamera;
        private float nextSpawnTime;

        /// <summary>
        /// Every text shown, the last last.
        /// </summary>
        public List<string> Shown { get; } = new List<string>();

        public void Init(FloatingTextView view, Camera isoCamera, Camera uiCamera)
        {
            this.view = view;
            this.isoCamera = isoCamera;
            this.uiCamera = uiCamera;
            Flush();
        }

        /// <summary>
        /// Shows the texts one above the other over worldPosition.
        /// </summary>
        public void SpawnOrQueue(Vector3 worldPosition, List<string> texts)
        {
            foreach (var text in texts)
            {
                queued.Enqueue(new KeyValuePair<Vector3, string>(worldPosition, text));
            }
            Flush();
        }

        private void Flush()
        {
            if (view == null)
            {
                return;
            }
            while (queued.Count > 0)
            {
                var entry = queued.Dequeue();
                Spawn(entry.Key, entry.Value);
            }
        }

        private void Spawn(Vector3 worldPosition, string text)
        {
            Shown.Add(text);
            if (view.TextPrefab == null)
            {
                return;
            }
            var item = Object.Instantiate(view.TextPrefab, view.transform);
            item.gameObject.SetActive(true);
            if (item.Text != null)
            {
                item.Text.text = text;
            }
            var follow = item.FollowWorldPosition != null ? item.FollowWorldPosition : item.gameObject.AddComponent<UIFollowWorldPosition>();
            follow.UICamera = uiCamera;
            follow.WorldCamera = isoCamera;
            follow.WorldPosition = worldPosition;

            // Texts follow each other at a short spacing and go when they have risen.
            nextSpawnTime = Mathf.Max(nextSpawnTime, Time.time) + Spacing;
            Object.Destroy(item.gameObject, RiseDuration + nextSpawnTime - Time.time);
        }
    }
}
