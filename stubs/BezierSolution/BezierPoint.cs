// Stand-in for the BezierSolution package: BezierPoint, an end point of spline segments with its two
// control points, kept relative to the point's own transform.
using UnityEngine;

namespace BezierSolution
{
    public class BezierPoint : MonoBehaviour
    {
        [SerializeField] private Vector3 precedingControlPointLocalPosition = Vector3.left;
        [SerializeField] private Vector3 followingControlPointLocalPosition = Vector3.right;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 precedingControlPointPosition
        {
            get { return transform.TransformPoint(precedingControlPointLocalPosition); }
            set { precedingControlPointLocalPosition = transform.InverseTransformPoint(value); }
        }

        public Vector3 followingControlPointPosition
        {
            get { return transform.TransformPoint(followingControlPointLocalPosition); }
            set { followingControlPointLocalPosition = transform.InverseTransformPoint(value); }
        }
    }
}
