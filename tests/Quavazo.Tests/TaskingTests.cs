/*
 * Tests drive a TaskProcessor built from a handler over a TaskQueueBase. They check that queued
 * tasks run on worker threads, that handler exceptions land in Task.Failure, that a task cannot be
 * processed a second time, and that Stop lets the running task finish. xUnit makes a new instance
 * for each test, so the queue, the list and the handler are not shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Quavazo.Tasking;
using Xunit;
using Task = Quavazo.Tasking.Task;

public class TaskingTests
{
    readonly TaskQueueBase queue = new TaskQueueBase();
    readonly List<Task> done = new List<Task>();
    readonly Task failing = new Task();
    readonly Task slow = new Task();
    readonly TaskProcessor processor;
    volatile bool slowStarted;

    public TaskingTests()
    {
        // The handler throws for failing, and for slow it sets slowStarted and sleeps 300 ms.
        // Every task that gets past these checks is recorded in done under its lock.
        processor = TaskProcessor.CreateFromHandler(queue, delegate (Task task)
        {
            if (task == failing) throw new InvalidOperationException("broken");
            if (task == slow)
            {
                slowStarted = true;
                Thread.Sleep(300);
            }
            lock (done) done.Add(task);
        });
    }

    static void WaitFor(Func<bool> condition)
    {
        // Polls up to 250 times at 20 ms, about five seconds, and the final assertion fails the
        // test if the condition never held.
        for (int i = 0; i < 250 && !condition(); i++)
            Thread.Sleep(20);
        Assert.True(condition());
    }

    int Done(Task task)
    {
        // Counts entries rather than testing membership, so a task run twice would be seen.
        lock (done) return done.FindAll(t => t == task).Count;
    }

    [Fact]
    public void ThreadsProcessTasksQueuedBeforeAndAfterTheStart()
    {
        Task before = new Task(), after = new Task();
        queue.Enqueue(before);
        Assert.True(processor.StartProcessingThread(2));
        queue.Enqueue(after);
        queue.Enqueue(failing);
        WaitFor(() => Done(before) == 1 && Done(after) == 1 && failing.Failure != null);
        Assert.Equal("broken", failing.Failure.Message);
        Assert.Null(before.Failure);
        Assert.Same(processor.Tasks, queue);
        processor.Stop();
    }

    [Fact]
    public void ATaskHandedToAProcessorFailsWhenQueuedAgain()
    {
        Task task = new Task();
        queue.Enqueue(task);
        processor.StartProcessingThread();
        WaitFor(() => Done(task) == 1);
        queue.Enqueue(task);
        WaitFor(() => task.Failure != null);
        // Enqueuing an already processed task again fails it with FloatControlException, and the
        // handler does not run it a second time.
        Assert.IsType<Task.FloatControlException>(task.Failure);
        Assert.Equal(1, Done(task));
        processor.Stop();
    }

    [Fact]
    public void StopEndsTheThreadsAfterTheirTask()
    {
        processor.StartProcessingThread(1);
        queue.Enqueue(slow);
        WaitFor(() => slowStarted);
        processor.Stop();
        // CanRun reads false while slow is still sleeping in the handler and turns true again
        // later, by which point slow has been recorded.
        Assert.False(processor.CanRun);
        WaitFor(() => processor.CanRun);
        Assert.Equal(1, Done(slow));

        Task late = new Task();
        queue.Enqueue(late);
        // The late task stays unrun for 200 ms after Stop and runs only once StartProcessingThread
        // is called again.
        Thread.Sleep(200);
        Assert.Equal(0, Done(late));
        Assert.True(processor.StartProcessingThread());
        WaitFor(() => Done(late) == 1);
        processor.Stop();
    }
}
