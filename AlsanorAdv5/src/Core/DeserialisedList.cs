/*
 * Wraps a list in a serializable class so Unity serialization can store it. The private field is
 * marked SerializeField, so it is written under the name "items". Items returns that same list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    [System.Serializable]
    public class DeserialisedList<T>
    {
        [SerializeField]
        private List<T> items;

        public DeserialisedList(List<T> items)
        {
            this.items = items;
        }

        public List<T> Items
        {
            get
            {
                return items;
            }
        }
    }
}
