/*
 * Keeps a registry of cancellable tasks keyed by job id, and every dictionary access is taken
 * under one lock so several threads can register, look up and cancel tasks. Registering an id
 * twice throws, and so does removing, cancelling or fetching an unknown id; none of these cases is
 * ignored. Cancelling never removes an entry, so RemoveTask has to be called separately.
 * CancelAllTasks takes a snapshot under the lock, then cancels and waits outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Renraro.JobsUtil
{
    public class CancellableTaskContainer
    {
        private readonly object locker = new object();

        private Dictionary<int, ICancellableTask> cancellableTaskDictionary = new Dictionary<int, ICancellableTask>();

        public CancellableTaskContainer()
        {
        }

        public bool IsJobRunning(int jobId)
        {
            lock (locker)
                return cancellableTaskDictionary.ContainsKey(jobId);
        }

        public void AddTask(int jobId, ICancellableTask workerTask)
        {
            lock (locker)
            {
                if (!cancellableTaskDictionary.ContainsKey(jobId))
                    cancellableTaskDictionary.Add(jobId, workerTask);
                else
                    throw new Exception(string.Format("Can't add Task for Job with id {0}, since a such a Task is already in container!", jobId));
            }
        }

        public void RemoveTask(int jobId)
        {
            lock (locker)
            {
                if (cancellableTaskDictionary.ContainsKey(jobId))
                    cancellableTaskDictionary.Remove(jobId);
                else
                    throw new Exception(string.Format("Can't remove Task for Job with id {0}, since it is not in container!", jobId));
            }
        }

        /// <summary>
        /// Cancels with StopOperation, unlike CancelAllTasks which uses Shutdown. The entry stays
        /// registered, so IsJobRunning stays true until RemoveTask.
        /// </summary>
        public void CancelTask(int jobId)
        {
            lock (locker)
            {
                if (cancellableTaskDictionary.ContainsKey(jobId))
                {
                    ICancellableTask cancellableTask = cancellableTaskDictionary[jobId];
                    cancellableTask.Cancel(CancellationType.StopOperation);
                }
                else
                    throw new Exception(string.Format("Can't cancel Task handling Job with id {0}, since it is not in container!", jobId));
            }
        }

        public ICancellableTask GetTask(int jobId)
        {
            lock (locker)
            {
                if (cancellableTaskDictionary.ContainsKey(jobId))
                {
                    ICancellableTask cancellableTask = cancellableTaskDictionary[jobId];
                    return cancellableTask;
                }
                else
                    throw new Exception(string.Format("Can't get Task handling Job with id {0}, since it is not in container!", jobId));
            }
        }

        public int TaskCount()
        {
            lock (locker)
                return cancellableTaskDictionary.Count;
        }

        /// <summary>
        /// Returns a new list, so the caller can iterate it while tasks are added or removed.
        /// </summary>
        public List<int> GetJobIdList()
        {
            lock (locker)
                return cancellableTaskDictionary.Keys.ToList();
        }

        /// <summary>
        /// Tasks registered after the snapshot are neither cancelled nor awaited. The lock is not
        /// held while waiting, so tasks can still call RemoveTask as they stop.
        /// </summary>
        public void CancelAllTasks(WaitKind waitKind = WaitKind.DoNotWait, TimeSpan? waitFor = null)
        {
            var workerTasks = GetWorkerTasks();
            CancelTasks(workerTasks);
            WaitTasksToHalt(workerTasks, waitKind, waitFor);
        }

        private List<ICancellableTask> GetWorkerTasks()
        {
            List<ICancellableTask> workerTasks;
            lock (locker)
            {
                workerTasks = cancellableTaskDictionary.Select(x => x.Value).ToList();
            }

            return workerTasks;
        }

        private static void CancelTasks(List<ICancellableTask> workerTasks)
        {
            foreach (var task in workerTasks)
            {
                task.Cancel(CancellationType.Shutdown);
            }
        }

        /// <summary>
        /// Waits on each task in turn, so with WaitUntilTimeout the total wait can reach the task
        /// count times waitFor. The null-timeout and unknown-kind checks run inside the loop, so
        /// with no tasks they never fire.
        /// </summary>
        private static void WaitTasksToHalt(List<ICancellableTask> workerTasks, WaitKind waitKind, TimeSpan? waitFor)
        {
            foreach (var task in workerTasks)
            {
                switch (waitKind)
                {
                    case WaitKind.WaitUntilTimeout:
                        {
                            if (waitFor == null) throw new Exception(string.Format("When WaitKind is '{0}' a non-null timeout must be supplied.", waitKind));

                            task.Wait(waitFor.Value);
                            break;
                        }
                    case WaitKind.WaitForever:
                        {
                            // Timeout.Infinite is -1, so this passes a -1 ms span as the
                            // wait-forever value.
                            task.Wait(TimeSpan.FromMilliseconds(Timeout.Infinite));
                            break;
                        }
                    case WaitKind.DoNotWait:
                        break;
                    default:
                        throw new Exception(string.Format("Unknown WaitKind '{0}'", waitKind));
                }
            }
        }
    }
}
