/*
 * Queues permission requests in a JobQueue so they are handled one at a time. A subclass
 * implements ProcessPermission and reports the outcome through OnPermissionGranted or
 * OnPermissionDenied. Each of these frees the queue for the next request and then notifies the
 * request; a denial also raises OnManualPermissionRequired with the permission type.
 */
using System;

namespace Sydalin.Share.Tools
{
    public abstract class PermissionManager
    {
        public event Action<PermissionType> OnManualPermissionRequired;

        private readonly JobQueue<PermissionRequestBase> jobQueue = new JobQueue<PermissionRequestBase>();

        public PermissionManager()
        {
            // The delegate is set here so the queue can dispatch from the first request onward.
            jobQueue.Delegate = ProcessPermissionInternal;
        }

        public void RequestPermission(PermissionRequestBase request)
        {
            jobQueue.Enqueue(request);
        }

        void ProcessPermissionInternal(PermissionRequestBase request)
        {
            ProcessPermission(request);
        }

        protected abstract void ProcessPermission(PermissionRequestBase request);

        public abstract bool CheckPermission(PermissionType type);

        protected void OnPermissionGranted(PermissionRequestBase request)
        {
            // JobCompleted comes first, so the next queued request's ProcessPermission starts
            // before this request's Result and OnResult are set.
            jobQueue.JobCompleted();
            request.Result = true;
            request.OnResult?.Invoke(true);
        }

        protected void OnPermissionDenied(PermissionRequestBase request)
        {
            jobQueue.JobCompleted();
            OnManualPermissionRequired?.Invoke(request.Type);
            request.Result = false;
            request.OnResult?.Invoke(false);
        }

        public enum PermissionType
        {
            Camera
        }
    }

    public class PermissionRequestBase
    {
        /// <summary>
        /// This holds a real outcome only once OnResult has been called.
        /// </summary>
        public bool Result { get; set; }

        public PermissionManager.PermissionType Type { get; set; }
        public Action<bool> OnResult { get; set; }
    }
}
