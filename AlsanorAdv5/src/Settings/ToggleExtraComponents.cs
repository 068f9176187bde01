/*
 * Shows or hides the Extras objects to match the Toggle on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Settings
{
    [RequireComponent(typeof(Toggle))]
    public class ToggleExtraComponents : MonoBehaviour
    {
        public GameObject[] Extras;

        private Toggle toggle;

        private void Awake()
        {
            toggle = this.GetComponent<Toggle>();
        }

        private void OnEnable()
        {
            // The listener is attached only while enabled, so the Extras are synced to the current
            // state here to pick up changes made while disabled.
            toggle.onValueChanged.AddListener(OnToggleValueChanged);
            for (var i = 0; i < Extras.Length; i++)
            {
                Extras[i].SetActive(toggle.isOn);
            }
        }

        private void OnDisable()
        {
            toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
        }

        private void OnToggleValueChanged(bool value)
        {
            for (var i = 0; i < Extras.Length; i++)
            {
                Extras[i].SetActive(value);
            }
        }
    }
}
