using System;using UnityEngine;using System.Collections;using System.Collections.Generic;using System.Threading;using System.Text;

public class ThreadManager : MonoBehaviour
{
    /// <summary>
    /// One queued unit of work: Action runs on the worker thread, Callback later runs on the main
    /// thread via Update.
    /// </summary>
    public class Job
    {
        public Job(System.Action action, Action<Job> callback = null)
        {
            IsEnd = false;
            Action = action;
            Callback = callback;
        }

        public bool IsEnd
        {
            get;
            set;
        }

        public System.Action Action
        {
            get;
            set;
        }

        public Action<Job> Callback
        {
            get;
            set;
        }
    }


    private Thread thread;
    public int jobCount;
    private List<Job> jobList = new List<Job>();
    private List<System.Action> queueList = new List<System.Action>();
    private System.Object syncObj = new System.Object();
    // Set while a worker is in its loop; it is cleared under syncObj as the worker leaves.
    private bool isRunning;

    void Awake()
    {
        // The worker exits as soon as the list is empty, so RequestWork restarts it when it has
        // left its loop.
        isRunning = true;
        thread = new Thread(threadWork);
        thread.Start();
    }

    void Start()
    {
    }

    void Update()
    {
        jobCount = jobList.Count;

        // Only one callback runs per frame; three finished jobs take three frames to deliver.
        if (queueList.Count > 0)
        {
            System.Action actBuff;
            lock (syncObj)
            {
                actBuff = queueList[0];
            }
            actBuff();
            lock (syncObj)
            {
                queueList.Remove(actBuff);
            }
        }
    }

    void OnApplicationQuit()
    {
        thread.Join();
    }

    void threadWork()
    {
        // Jobs run strictly in request order, one at a time, because only the head of the list is
        // ever taken.
        while (true)
        {
            Thread.Sleep(0);

            if (jobList.Count > 0)
            {
                Job job;

                lock (syncObj)
                {
                    job = jobList[0];
                }
                // IsEnd is set before the job leaves the list, so a job seen again while still at
                // the head is not run twice.
                if (!job.IsEnd)
                {
                    job.Action();
                    job.IsEnd = true;
                    // The job leaves the list under the same lock as its callback is queued, so
                    // the callback cannot clear job before it is removed.
                    lock (syncObj)
                    {
                        if (job.Callback != null)
                        {
                            // The callback is deferred so it runs inside Update on the main thread
                            // rather than on the worker.
                            queueList.Add(() =>
                            {
                                job.Callback(job);
                                job = null;
                            });
                        }
                        jobList.Remove(job);
                    }
                }
            }
            else
            {
                // Leaving the loop ends the thread; it is not reused. The list is looked at again
                // under the lock, so a job requested meanwhile either is taken here or starts a new
                // worker.
                lock (syncObj)
                {
                    if (jobList.Count == 0)
                    {
                        isRunning = false;
                        break;
                    }
                }
            }
        }
    }

    public void RequestWork(System.Action action, Action<Job> callback = null)
    {
        lock (syncObj)
        {
            Job job = new Job(action, callback);
            jobList.Add(job);

            if (!isRunning)
            {
                isRunning = true;
                thread = new Thread(threadWork);
                thread.Start();
            }
        }
    }
}
