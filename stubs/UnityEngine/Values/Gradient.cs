// Stands in for the Unity engine: UnityEngine.Gradient, GradientColorKey and GradientAlphaKey.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set { m_ColorKeys = (GradientColorKey[])value.Clone(); Array.Sort(m_ColorKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set { m_AlphaKeys = (GradientAlphaKey[])value.Clone(); Array.Sort(m_AlphaKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            var c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => (Vector4)m_ColorKeys[i].color, time);
            var a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Vector4(m_AlphaKeys[i].alpha, 0f, 0f, 0f), time);
            return new Color(c.x, c.y, c.z, a.x);
        }

        private Vector4 Sample(int n, Func<int, float> timeAt, Func<int, Vector4> valueAt, float t)
        {
            if (n == 0) return Vector4.one;
            if (t <= timeAt(0)) return valueAt(0);
            for (int i = 1; i < n; i++)
            {
                if (t > timeAt(i)) continue;
                float t0 = timeAt(i - 1), span = timeAt(i) - t0;
                float s = span <= 0f ? 1f : (t - t0) / span;
                var v0 = valueAt(i - 1);
                return v0 + (valueAt(i) - v0) * s;
            }
            return valueAt(n - 1);
        }
    }
}
