/*
 * Runs queued tasks in the order added, raising an event after each one and then either a
 * completed or an aborted event at the end. Abort only sets a flag, which Work checks between
 * tasks. WriteXml then writes each task's XML, followed by the logger's.
 */
using System;
using System.Collections.Generic;

namespace Sysinfo
{
    public class Worker
    {
        List<ISysinfoTask> _tasks;
        Logger _logger;
        bool _abort;

        public event EventHandler TaskCompleted;
        public event EventHandler AllTasksCompleted;
        public event EventHandler Aborted;

        public Worker()
        {
            _tasks = new List<ISysinfoTask>();
            _abort = false;
        }

        /// <summary>
        /// The logger is passed on only if it was set before this call; setting Logger later does
        /// not reach tasks already added.
        /// </summary>
        public void AddTask(ISysinfoTask task)
        {
            _tasks.Add(task);
            if (_logger != null)
                task.Logger = _logger;
        }

        public void Work()
        {
            foreach (var task in _tasks)
            {
                // A task that is already running finishes. Once the flag is set, the rest are
                // skipped without being run.
                if (!_abort)
                {
                    task.Execute();
                    OnTaskCompleted(EventArgs.Empty);
                }
            }
            if (!_abort)
            {
                OnAllTasksCompleted(EventArgs.Empty);
            }
            else
            {
                OnAborted(EventArgs.Empty);
            }
        }


        public void WriteXml(System.Xml.XmlWriter writer)
        {
            foreach (var task in _tasks)
            {
                task.WriteXml(writer);
            }
            // Logger must be set by now.
            _logger.WriteXml(writer);
        }

        public Logger Logger { get { return _logger; } set { _logger = value; } }

        public int TaskCount { get { return _tasks.Count; } }

        public void Abort()
        {
            _abort = true;
        }

        protected virtual void OnTaskCompleted(EventArgs e)
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            var evt = TaskCompleted;
            if (evt != null)
                evt(this, e);
        }

        protected virtual void OnAllTasksCompleted(EventArgs e)
        {
            var evt = AllTasksCompleted;
            if (evt != null)
                evt(this, e);
        }

        protected virtual void OnAborted(EventArgs e)
        {
            var evt = Aborted;
            if (evt != null)
                evt(this, e);
        }

    }
}
