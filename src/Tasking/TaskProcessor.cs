/*
 * Runs worker threads that take Tasks from a TaskQueueBase and pass each to the abstract Process,
 * which a subclass supplies or a delegate supplies through CreateFromHandler. An idle worker waits
 * on a stop event and the queue's wait handle. Stop sets the event and clears canrun so workers
 * leave their loop, and Abort also aborts them. StartProcessingThread aborts current workers
 * before starting new ones. The threads table records live workers, so the last one out sets
 * canrun back to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using Quavazo.MonitorServices;

namespace Quavazo.Tasking
{
    public abstract class TaskProcessor
    {
        #region Temp
        public delegate void ProcessHander(Task task);

        public static TaskProcessor CreateFromHandler(TaskQueueBase taskQueue, ProcessHander hander)
        {
            return new TaskProcessorFromHandler(taskQueue, hander);
        }

        #endregion

        /// <summary>
        /// Index 0 is the stop event and index 1 the queue's handle; WaitAny in Run wakes on
        /// either.
        /// </summary>
        private readonly WaitHandle[] qevents;
        private readonly TaskQueueBase taskQueue;
        private bool canrun = true;
        /// <summary>
        /// Used as a set, with live worker threads as keys and null values.
        /// </summary>
        private readonly Hashtable threads = new Hashtable();

        #region AbstractClass

        public TaskQueueBase Tasks
        {
            get { return taskQueue; }
        }

        #endregion

        private class TaskProcessorFromHandler : TaskProcessor
        {
            private ProcessHander handler;
            public TaskProcessorFromHandler(TaskQueueBase taskQueue, ProcessHander handler)
                : base(taskQueue)
            {
                this.handler = handler;
            }
            protected override void Process(Task task)
            {
                handler(task);
            }
        }

        public TaskProcessor(TaskQueueBase taskQueue)
        {
            this.taskQueue = taskQueue;
            qevents = new WaitHandle[2];
            qevents[0] = new ManualResetEvent(false);
            qevents[1] = taskQueue.QueueWaitHandle;
        }
        protected abstract void Process(Task task);


        public bool CanRun
        {
            get
            {
                return canrun;
            }
        }

        public void Stop()
        {
            lock (this)
            {
                ((ManualResetEvent)qevents[0]).Set();
                canrun = false;
            }
        }

        public void Abort() 
        {
            ArrayList running;
            lock (threads)
            {

                ((ManualResetEvent)qevents[0]).Set();
                canrun = false;
                // Copied under the lock because each worker removes itself from threads as it
                // exits.
                running = new ArrayList(threads.Keys);
            }
            // Aborted outside the lock: a worker in its finally block needs it before the abort
            // can take effect.
            foreach (Thread th in running)
            {
                th.Abort();
            }

        }
        public bool StartProcessingThread()
        {
            return StartProcessingThread(1);
        }
        public bool StartProcessingThread(int threadCount)
        {
            Abort();
            lock (threads)
            {
                // If aborted workers haven't yet left their finally block, this returns false and
                // starts nothing.
                if (!canrun)
                {
                    if (threads.Count != 0)
                    {
                        return false;
                    }
                    canrun = true;
                }
                ((ManualResetEvent)qevents[0]).Reset();
                // Threads are named from count-1 down to 0, so 3 gives 2, 1, 0. A count of zero or
                // less starts no thread yet still returns true.
                while ((--threadCount) >= 0)
                {
                    Thread th = new Thread(this.Run);
                    th.Name = threadCount.ToString();
                    threads.Add(th, null);
                    th.Start();
                }
                return true;
            }
        }
        private void Run()
        {
            try
            {
                do
                {
                    Task task = taskQueue.Dequeue();
                    // A null task means the queue is empty; after waking, the while condition
                    // decides whether to keep going.
                    if (task == null)
                    {
                        WaitHandle.WaitAny(qevents);
                    }
                    else
                    {
                        try
                        {
                            task.FloatTo(this);
                        }
                        catch (Task.FloatControlException ex)
                        {
                            task.Fail(ex);
                            // A task that can't be floated to this processor is failed and never
                            // processed.
                            continue;
                        }
                        try
                        {
                            Process(task);
                        }
                        catch (ThreadAbortException)
                        {
                            // The abort is raised again at the end of the catch in any case; break
                            // leads straight to the finally block.
                            break;
                        }
                        catch (Exception ex)
                        {
                            // Any other error fails only this task, and the worker goes on.
                            task.Fail(ex);
                        }
                    }
                } while (canrun);
            }
            finally
            {
                Quavazo.MonitorServices.Monitor.Trace(TraceLevel.Verbose, this, "Thread exit");
                lock (threads)
                {
                    threads.Remove(Thread.CurrentThread);
                    if (threads.Count == 0)
                    {
                        // With no workers left, canrun returns to true, so CanRun reads true and a
                        // later StartProcessingThread can start afresh.
                        canrun = true;
                    }
                }

            }
        }
    }
}
