/*
 * A popup with duplicate, delete and connectable buttons: Awake routes each button's click to its
 * matching Action field, and ShowAtPosition moves the popup, shows it and hides the connectable
 * button when it is not needed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Tools {
    public class IsoToolContextMenu : MonoBehaviour {

        public Button DupplicateButton;
        public Button DeleteButton;
        public Button ConnectableButton;

        public Action OnDupplicate;
        public Action OnDelete;
        public Action OnConnectable;

        private void Awake() {
            // The lambdas read the Action fields at click time, so callbacks may be set after
            // Awake, but each must be set before its button is clicked.
            DupplicateButton.onClick.AddListener(() => OnDupplicate());
            DeleteButton.onClick.AddListener(() => OnDelete());
            ConnectableButton.onClick.AddListener(() => OnConnectable());
        }

        public void ShowAtPosition(Vector2 objPosition, bool isConnectable) {
            ((RectTransform)transform).anchoredPosition = objPosition;
            ConnectableButton.gameObject.SetActive(isConnectable);
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
