/*
 * Runs queued owner and action pairs a few at a time across frames, split over HIGH, MEDIUM and
 * LOW priorities. Initialize creates one queue per Priority value and starts the Execute
 * coroutine, which each frame dequeues up to itemsPerFrame items, always emptying HIGH before
 * MEDIUM and MEDIUM before LOW. Enqueue keeps an equal item from sitting in more than one priority
 * queue at once. Initialize must run before Enqueue, and Finalize stops the coroutine and empties
 * everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem
{
    public class CullingQueue : MonoBehaviour
    {
        #region ====================================================================== References - Serialized
        [SerializeField]
        private int itemsPerFrame = 5;
        #endregion

        #region ====================================================================== Fields
        private Dictionary<Priority, Queue<QueueItem>> queues = new Dictionary<Priority, Queue<QueueItem>>();
        #endregion

        #region ====================================================================== Initialization
        public void Initialize()
        {
            foreach (Priority priority in Enum.GetValues(typeof(Priority)))
            {
                // Dictionary.Add throws on a duplicate key, so Initialize cannot run twice without
                // Finalize in between.
                queues.Add(priority, new Queue<QueueItem>());
            }

            StartCoroutine(Execute());
        }

        public void Finalize()
        {
            // Stops Execute so no further action is dequeued from the queues being cleared.
            StopAllCoroutines();

            foreach (Priority priority in Enum.GetValues(typeof(Priority)))
            {
                queues[priority].Clear();
                queues[priority] = null;
            }

            queues.Clear();
            queues = new Dictionary<Priority, Queue<QueueItem>>();
        }
        #endregion

        #region ====================================================================== Enqueue
        public void Enqueue(object owner, Action action, Priority priority)
        {
            var item = new QueueItem(owner, action);
            // An equal item already at this priority keeps its place; otherwise equal items at the
            // other priorities are removed, so the item moves to the back of the requested queue.
            if (AlreadyEnqueued(priority, item)) return;
            
            ClearItem(item);
            EnqueueItemAt(item, priority);
        }

        private bool AlreadyEnqueued(Priority priority, QueueItem item) {
            return queues[priority].Contains(item);
        }

        private void EnqueueItemAt(QueueItem item, Priority priority) {
            
            queues[priority].Enqueue(item);
        }
        #endregion
        
        #region ====================================================================== Dequeue
        private QueueItem Dequeue() {
            // Tries HIGH, then MEDIUM, then LOW, and returns null only when all three are empty.
            return DequeueFrom(Priority.HIGH) ?? DequeueFrom(Priority.MEDIUM) ?? DequeueFrom(Priority.LOW);
        }

        private QueueItem DequeueFrom(Priority priority) {
            return queues[priority].Count == 0 ? null : queues[priority].Dequeue();
        }
        #endregion
        
        #region ====================================================================== Clear
        private void ClearItem(QueueItem item) {
            ClearItemFrom(item, Priority.HIGH);
            ClearItemFrom(item, Priority.MEDIUM);
            ClearItemFrom(item, Priority.LOW);
        }

        private void ClearItemFrom(QueueItem item, Priority priority) {
            Utilities.RemoveItem(queues[priority], item);
        }
        #endregion

        #region ====================================================================== Main Loop
        private IEnumerator Execute()
        {
            while (true)
            {
                for (var i = 0; i < itemsPerFrame; i++)
                {
                    // When nothing is pending, Dequeue returns null and the call is skipped.
                    Dequeue()?.Action.Invoke();   
                }
                
                yield return null;
            }
        }
        #endregion
    }
}
