/*
 * Scene references for the blocking layer: the tinted background image and the spinner.
 */
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class BlockingLayerRoot : SceneRoot<BlockingLayerRoot, BlockingLayerController>
    {
        public Image Background;
        public Image Spinner;
    }
}
