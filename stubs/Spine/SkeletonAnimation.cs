// Stand-in for the Spine runtime for Unity: SkeletonAnimation, the component that plays a Spine
// skeleton's animation. Nothing is drawn; the skeleton's data holds the animations it knows.
using System;
using System.Linq;
using UnityEngine;

namespace Spine.Unity
{
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop;

        [NonSerialized] public Skeleton skeleton = new Skeleton(new SkeletonData());

        private string animationName;

        /// <summary>Plays the named animation of the skeleton; a name the skeleton lacks throws, as in Spine.</summary>
        public string AnimationName
        {
            get { return animationName; }
            set
            {
                if (!string.IsNullOrEmpty(value) && skeleton.Data.Animations.All(a => a.Name != value))
                    throw new ArgumentException("Animation not found: " + value, nameof(value));
                animationName = value;
            }
        }
    }
}
