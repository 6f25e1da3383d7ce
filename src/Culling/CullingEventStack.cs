using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// Culling group events kept until the manager's Update applies them, in a reused buffer that grows when full.
    /// They come out in the order they came in, so the last state of a sphere is the one that stays.
    /// </summary>
    public class CullingEventStack
    {
        private CullingEvent[] events;
        private int first;
        private int count;

        public CullingEventStack(int size)
        {
            events = new CullingEvent[Mathf.Max(1, size)];
        }

        public int Count => count;

        public bool Any()
        {
            return count > 0;
        }

        public void Push(Camera camera, CullingGroupEvent cullingEvent)
        {
            if (count == events.Length)
                Grow();

            events[(first + count) % events.Length] = new CullingEvent(camera, cullingEvent);
            count++;
        }

        public CullingEvent Pop()
        {
            if (count == 0)
                throw new System.InvalidOperationException("The culling event stack is empty");

            var cullingEvent = events[first];
            events[first] = default;
            first = (first + 1) % events.Length;
            count--;
            return cullingEvent;
        }

        private void Grow()
        {
            var grown = new CullingEvent[events.Length * 2];
            for (var i = 0; i < count; i++)
                grown[i] = events[(first + i) % events.Length];
            events = grown;
            first = 0;
        }
    }
}
