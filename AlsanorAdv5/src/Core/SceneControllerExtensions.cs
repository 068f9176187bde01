/*
 * Checks on scene controllers that tolerate null: whether the scene root exists and is itself
 * active, and whether its canvas draws above another controller's canvas.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core {
    public static class SceneControllerExtensions {
        public static bool HasActiveSceneRoot(this ISceneController sceneController) {
            // activeSelf looks only at the root's own flag, not at whether its parents are active.
            return sceneController != null && sceneController.GetSceneRoot() != null && sceneController.GetSceneRoot().gameObject.activeSelf;
        }

        public static bool HasHigherSortingOrder(this ISceneController sceneController, ISceneController otherSceneController) {
            // The first controller needs a root with a canvas. If the other controller lacks a
            // root or a canvas, it counts as lower. Equal sorting orders return false.
            return sceneController != null && sceneController.GetSceneRoot() != null && sceneController.GetSceneRoot().Canvas != null && (
                    otherSceneController == null ||
                    otherSceneController.GetSceneRoot() == null ||
                    otherSceneController.GetSceneRoot().Canvas == null ||
                    (sceneController.GetSceneRoot().Canvas.sortingOrder > otherSceneController.GetSceneRoot().Canvas.sortingOrder)
                );
        }
    }
}
