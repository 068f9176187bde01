using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// An object of a hidden-object, spot-the-difference or adventure scene that the player can
    /// find or use. Root is the whole item as placed in the scene, Item its picture, Collider the
    /// area that takes taps and Cast its optional shadow.
    /// </summary>
    public class SceneItem : MonoBehaviour
    {
        public GameObject Root;
        public GameObject Item;
        public Collider2D Collider;
        public GameObject Cast;

        protected virtual void Awake()
        {
            if (Root == null)
            {
                Root = gameObject;
            }
        }

        public bool IsVisible
        {
            get { return Root != null && Root.activeSelf; }
        }

        /// <summary>
        /// Takes the item out of the picture; its collider goes with it.
        /// </summary>
        public virtual void Hide()
        {
            if (Root != null)
            {
                Root.SetActive(false);
            }
        }

        public virtual void Display()
        {
            if (Root != null)
            {
                Root.SetActive(true);
            }
        }

        public void EnableCollider()
        {
            SetColliderEnabled(true);
        }

        public void DisableCollider()
        {
            SetColliderEnabled(false);
        }

        private void SetColliderEnabled(bool isEnabled)
        {
            if (Collider != null)
            {
                Collider.enabled = isEnabled;
            }
        }
    }
}
