/*
 * Exposes a single material name label for a star box info entry.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class StarboxInfoMaterialItemView : MonoBehaviour
    {
        public TextMeshProUGUI MaterialNameLabel;
    }
}
