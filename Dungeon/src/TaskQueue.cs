/*
 * Runs asynchronous operations one at a time, in the order they were queued. DoOp wraps a function
 * in an Op and returns that Op's completion task. When an Op's own task finishes, OnOpCompleted
 * clears runningOp and starts the next one under the same lock that guards the queue. Failures are
 * absorbed: a throwing function, a null task or a faulted task all count as completion, so the
 * returned task always succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dungeon
{
    public class TaskQueue
    {
        class Op
        {
            public Func<Task> Func;
            public TaskCompletionSource<bool> TCS;

            public Op(Func<Task> func)
            {
                Func = func;
                TCS = new TaskCompletionSource<bool>();
            }

            public void Run()
            {
                // Captured on the calling thread so the completion continuation runs on the
                // caller's scheduler rather than on the StartNew thread.
                var scheduler = TaskScheduler.Current;

                Task.Factory.StartNew(() => {
                    Task task;
                    try
                    {
                        task = Func();
                    }
                    catch (Exception)
                    {
                        task = null;
                    }

                    // A throw or a null task completes the Op at once, so the queue still moves
                    // on.
                    if (task == null)
                    {
                        TCS.SetResult(true);
                        return;
                    }

                    task.ContinueWith( t =>
                    {
                        TCS.SetResult(true);
                    }, scheduler);
                });
            }
        }

        Queue<Op> Tasks = new Queue<Op>();

        Op runningOp = null;

        public Task DoOp(Func<Task> func)
        {
            lock (Tasks)
            {
                var op = new Op(func);
                Tasks.Enqueue(op);

                // Starts work immediately only when the queue was idle; otherwise OnOpCompleted
                // picks the new Op up later.
                if (Tasks.Count == 1 && runningOp == null)
                {
                    RunFirstTask();
                }
                
                Util.Assert(runningOp != null);

                return op.TCS.Task;
            }
        }

        public bool IsComplete
        {
            get
            {
                return runningOp == null && Tasks.Count == 0;
            }
        }

        private void RunFirstTask()
        {
            Util.Assert(runningOp == null);

            if (Tasks.Count == 0)
            {
                return;
            }

            // runningOp was just asserted null, so this check adds nothing beyond that one.
            Util.Assert(runningOp == null || runningOp.TCS.Task.IsCompleted);

            runningOp = Tasks.Dequeue();

            runningOp.Run();
            var finishPool = TaskScheduler.Current;

            // Chaining on the Op's completion source, not its raw task, means the queue always
            // advances even when the operation failed.
            runningOp.TCS.Task.ContinueWith(OnOpCompleted, finishPool);
        }

        void OnOpCompleted(Task task)
        {
            lock (Tasks)
            {
                runningOp = null;
                // Called under the lock, so no DoOp call can interleave between clearing runningOp
                // and starting the next Op.
                RunFirstTask();
            }
        }
    }
}
