using System;
using System.Diagnostics;
using Quavazo.MonitorServices;

namespace Quavazo.Tasking
{
    /// <summary>
    /// A unit of work that a TaskProcessor takes from its queue. It can be handed to one processor
    /// only; its failure is kept for its owner to read.
    /// </summary>
    public class Task
    {
        public class FloatControlException : Exception
        {
            public FloatControlException(string message)
                : base(message)
            {
            }
        }

        private TaskProcessor processor;
        private Exception failure;

        /// <summary>
        /// The exception the task failed with, or null.
        /// </summary>
        public Exception Failure
        {
            get { return failure; }
        }

        public void FloatTo(TaskProcessor processor)
        {
            lock (this)
            {
                if (this.processor != null)
                    throw new FloatControlException("Task is handed to a processor already");
                this.processor = processor;
            }
        }

        public void Fail(Exception exception)
        {
            failure = exception;
            Monitor.Trace(TraceLevel.Warning, this, "Task failed : {0}", exception.Message);
        }
    }
}
