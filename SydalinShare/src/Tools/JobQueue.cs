/*
 * Runs jobs one at a time by handing each to Delegate; the handler must call JobCompleted when it
 * finishes, which starts the next job. Regular jobs run first, and deferred jobs are moved into
 * the regular queue only once it is empty. OnWorkStarted and OnWorkEnded fire at the start and end
 * of each busy period.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydalin.Share.Tools
{
    public class JobQueue<T>
    {
        private Queue<T> jobs = new Queue<T>();
        private Queue<T> deferredJobs = new Queue<T>();

        public T CurrentJob { get; private set; }
        public int Count => jobs.Count + deferredJobs.Count;
        public bool IsWorking { get; private set; } = false;

        public event Action OnWorkEnded;
        public event Action OnWorkStarted;

        /// <summary>
        /// Must be set before the first Enqueue, because Enqueue can call it at once on the
        /// caller's thread.
        /// </summary>
        public JobProcessor Delegate;
        public void Enqueue(T job)
        {
            jobs.Enqueue(job);
            StartWork();
        }

        public void EnqueueDeferred(T job)
        {
            deferredJobs.Enqueue(job);
            StartWork();
        }

        /// <summary>
        /// Also matches the job that is running, since it is no longer in either queue.
        /// </summary>
        public bool Any(Func<T, bool> predicate)=> ((jobs.Any(predicate) || deferredJobs.Any(predicate)) || (IsWorking && predicate.Invoke(CurrentJob)));

        public void JobCompleted()
        {
            ProcessJob();
        }

        /// <summary>
        /// Leaves CurrentJob and IsWorking as they are, so the running job still has to call
        /// JobCompleted to end the busy period.
        /// </summary>
        public void Clear()
        {
            jobs.Clear();
            deferredJobs.Clear();
        }

        public void StartWork()
        {
            if (!IsWorking)
            {
                ProcessJob();
            }
        }

        private void ProcessJob()
        {
            if (jobs.Count == 0)
            {
                if(deferredJobs.Count == 0)
                {
                    CurrentJob = default(T);
                    IsWorking = false;
                    OnWorkEnded?.Invoke();
                    return;
                }

                // move on to the deferred queue
                while(deferredJobs.Count > 0)
                {
                    jobs.Enqueue(deferredJobs.Dequeue());
                }
            }

            // The events fire only when work goes from idle to busy, not for every job.
            if (!IsWorking)
            {
                IsWorking = true;
                OnWorkStarted?.Invoke();
            }

            CurrentJob = jobs.Dequeue();
            // The handler runs synchronously; if it calls JobCompleted before returning,
            // ProcessJob re-enters and runs the next job deeper in the same call stack.
            Delegate(CurrentJob);
        }

        public delegate void JobProcessor(T job);
    }
}
