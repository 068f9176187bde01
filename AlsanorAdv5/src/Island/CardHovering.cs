/*
 * Floats a UI element around its starting local position along a figure-eight path that also
 * slowly turns, with each instance starting at a random angle.
 */
namespace Alsanor.Adv5.Island
{
    using Core;
    using UnityEngine;

    // ReSharper disable once InconsistentNaming
    public class CardHovering : MonoBehaviour
    {
        public float Speed = 0.4f;
        public float size = 7;
        float fadeIn;
        Vector2 pos = Vector2.zero;
        Vector3 originPos = Vector3.zero;

        float t;
        float cos;
        float sin;
        float dx;
        float dy;

        float startAngle;

        void Start()
        {
            originPos = transform.localPosition;
            startAngle = Core.Random.NextFloat(0, Mathf.PI * 2);
        }

        void Update()
        {
            t = Time.time * Speed;

            pos.x = Mathf.Sin(2 * t) * size;
            // Before rotation, x swings by ±size and y by ±size·π, so with size 7 that is about ±7
            // and ±22 units.
            pos.y = Mathf.Cos(t) * size * Mathf.PI;

            // The offset is scaled by fadeIn clamped to 0..1, so the motion grows from none to
            // full over the first second.
            transform.localPosition = originPos + Rotate(pos, Vector2.zero, startAngle + t) * Mathf.Clamp01(fadeIn);

            fadeIn += Time.deltaTime;
        }

        public Vector3 Rotate(Vector2 point, Vector2 pivot, float angle)
        {
            cos = Mathf.Cos(angle);
            sin = Mathf.Sin(angle);

            dx = point.x - pivot.x;
            dy = point.y - pivot.y;

            point.x = cos * dx - sin * dy + pivot.x;
            point.y = sin * dx + cos * dy + pivot.y;

            return point;
        }
    }
}
