/*
 * Toggles the Camera on this GameObject when H is pressed while left Control is held.
 */
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class DebugToggleUICameraRendering : MonoBehaviour
    {
        public DebugToggleUICameraRendering() { }

        private void Update()
        {
            // GetKeyDown is true only in the frame H goes down, so each press flips the camera
            // once.
            if (Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.LeftControl))
            {
                Camera camera = GetComponent<Camera>();

                if (camera != null)
                {
                    camera.enabled = !camera.enabled;
                }
            }
        }
    }
}
