using System.Collections.Generic;
using System.Threading;

namespace Quavazo.Tasking
{
    /// <summary>
    /// First-in first-out queue of tasks; QueueWaitHandle is signalled when a task is queued.
    /// </summary>
    public class TaskQueueBase
    {
        private readonly Queue<Task> queue = new Queue<Task>();
        private readonly AutoResetEvent queueWaitHandle = new AutoResetEvent(false);

        public WaitHandle QueueWaitHandle
        {
            get { return queueWaitHandle; }
        }

        public void Enqueue(Task task)
        {
            lock (queue)
            {
                queue.Enqueue(task);
            }
            queueWaitHandle.Set();
        }

        /// <summary>
        /// The next task, or null when the queue is empty.
        /// </summary>
        public Task Dequeue()
        {
            lock (queue)
            {
                return queue.Count == 0 ? null : queue.Dequeue();
            }
        }
    }
}
