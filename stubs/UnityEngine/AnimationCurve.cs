// Stand-in for Unity's AnimationCurve (UnityEngine): curve of Keyframes sorted by time, evaluated by cubic Hermite interpolation and clamped outside the key range; Keyframe is here too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    }

    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null) SetKeys(keys);
        }

        // A copy of the keys; assigning replaces them all.
        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set => SetKeys(value);
        }

        public int length => m_Keys.Count;

        public Keyframe this[int index] => m_Keys[index];

        // Keeps the keys sorted by time (stable for equal times).
        void SetKeys(Keyframe[] keys)
        {
            m_Keys.Clear();
            if (keys == null) return;
            foreach (var k in keys)
            {
                int i = m_Keys.Count;
                while (i > 0 && m_Keys[i - 1].time > k.time) i--;
                m_Keys.Insert(i, k);
            }
        }

        // Adds a key and returns its index, or -1 if a key already exists at that time.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        // Adds a key with smooth tangents (slope through its neighbours) and returns its index, or -1.
        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index < 0) return index;
            float tangent = 0f;
            if (m_Keys.Count > 1)
            {
                Keyframe prev = m_Keys[Math.Max(index - 1, 0)];
                Keyframe next = m_Keys[Math.Min(index + 1, m_Keys.Count - 1)];
                float dt = next.time - prev.time;
                if (dt > 0f) tangent = (next.value - prev.value) / dt;
            }
            m_Keys[index] = new Keyframe(time, value, tangent, tangent);
            return index;
        }

        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0) return 0f;
            Keyframe first = m_Keys[0];
            if (count == 1 || time <= first.time) return first.value;
            Keyframe last = m_Keys[count - 1];
            if (time >= last.time) return last.value;

            // Binary search for the segment [k0, k1] holding time.
            int lo = 0, hi = count - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) >> 1;
                if (m_Keys[mid].time <= time) lo = mid; else hi = mid;
            }
            return EvaluateSegment(m_Keys[lo], m_Keys[hi], time);
        }

        static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k0.value;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            // Infinite tangents make a stepped (constant) segment.
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float a = 2f * t3 - 3f * t2 + 1f;
            float b = t3 - 2f * t2 + t;
            float c = t3 - t2;
            float d = -2f * t3 + 3f * t2;
            return a * k0.value + b * m0 + c * m1 + d * k1.value;
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => Linear(timeStart, value, timeEnd, value);

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public override bool Equals(object o) => Equals(o as AnimationCurve);
        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.m_Keys.Count != m_Keys.Count) return false;
            for (int i = 0; i < m_Keys.Count; i++)
                if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
            return true;
        }
        public override int GetHashCode()
        {
            int h = 17;
            foreach (var k in m_Keys) h = h * 31 + k.GetHashCode();
            return h;
        }
    }
}
