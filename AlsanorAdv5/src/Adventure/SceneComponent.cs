using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A scene of the graph, the container of its items: it shows as it begins (and runs the
    /// commands of the scene opening), and is left as it completes.
    /// </summary>
    public class SceneComponent : AdventureComponent, ITrackingCheckpoint
    {
        public SceneComponent(GameObject scene, bool isTrackingCheckpoint)
        {
            Scene = scene;
            TrackingCheckpoint = new TrackingCheckpoint(isTrackingCheckpoint);
        }

        public GameObject Scene { get; private set; }

        public TrackingCheckpoint TrackingCheckpoint { get; private set; }

        public override void Begin()
        {
            if (Scene != null)
            {
                Scene.SetActive(true);
            }

            base.Begin();
        }

        public override void Complete()
        {
            TrackingCheckpoint.Trigger();
            base.Complete();
        }
    }
}
