/*
 * Asks Android for runtime permissions on behalf of the shared permission manager and reports back
 * through its granted and denied callbacks. One instance holds the activity, a private preferences
 * file and at most one request that is waiting for an answer. ProcessPermission either answers at
 * once or starts a system prompt and records the request. OnPermissionResult then matches the
 * system's answer to that request. A preference flag per permission records that it has been asked
 * before, which lets a permanent refusal be told apart from a first request.
 */
using System;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Sydalin.Share.Tools;
using static Android.Manifest;

namespace Sydalin.Share.Droid.Tools
{
    public class PermissionManager : Sydalin.Share.Tools.PermissionManager
    {
        private static PermissionManager instance;

        private Android.App.Activity activity;
        private ISharedPreferences prefs;
        private readonly string preferenceFile = "prefs";

        private Sydalin.Share.Tools.PermissionRequestBase activeRequest;

        /// <summary>
        /// The first caller's activity is kept, and later calls return the same instance whatever
        /// activity they pass.
        /// </summary>
        public static PermissionManager GetPermissionManager(Android.App.Activity activity)
        {
            if (instance == null)
            {
                instance = new PermissionManager(activity);
            }

            return instance;
        }

        private PermissionManager(Android.App.Activity activity)
        {
            this.activity = activity;
            prefs = activity.GetSharedPreferences(preferenceFile, FileCreationMode.Private);
        }

        /// <summary>
        /// The pending request is cleared even when the permission does not match, so a mismatched
        /// answer ends that request without a granted or denied callback.
        /// </summary>
        public void OnPermissionResult(string permission, bool isGranted)
        {
            if (activeRequest == null)
                return;

            if (permission == PermissionTypeToString(activeRequest.Type))
            {
                if (isGranted)
                    OnPermissionGranted(activeRequest);
                else
                    OnPermissionDenied(activeRequest);
            }

            activeRequest = null;
        }

        /// <summary>
        /// Only Camera maps to a platform permission; every other type gives null, which callers
        /// treat as denied.
        /// </summary>
        private string PermissionTypeToString(Sydalin.Share.Tools.PermissionManager.PermissionType type)
        {
            switch (type)
            {
                case Sydalin.Share.Tools.PermissionManager.PermissionType.Camera:
                    return Permission.Camera;
                default:
                    return null;
            }
        }

        protected override void ProcessPermission(Sydalin.Share.Tools.PermissionRequestBase request)
        {
            // The request must be a PermissionRequest carrying an Activity, since req.Activity is
            // read below when a prompt is needed.
            var req = request as PermissionRequest;

            if (CheckPermission(request.Type))
            {
                OnPermissionGranted(request);
                return;
            }

            string permissionString = PermissionTypeToString(request.Type);

            if (string.IsNullOrEmpty(permissionString))
            {
                OnPermissionDenied(request);
                return;
            }

            bool showRequestRationale = ActivityCompat.ShouldShowRequestPermissionRationale(activity, permissionString);
            // The flag is true once this permission has been requested at least once.
            bool permissionPreviouslyDenied = prefs.GetBoolean(permissionString, false);

            // Never asked: prompt. Asked and denied but rationale wanted: prompt again. Asked, and
            // rationale no longer wanted after a permanent refusal: deny at once without a prompt.
            if (showRequestRationale || !permissionPreviouslyDenied)
            {
                ActivityCompat.RequestPermissions(req.Activity, new string[] { permissionString }, 143);
                prefs.Edit().PutBoolean(permissionString, true).Apply();
                // Only one request is held; a second prompt before the answer replaces this one.
                activeRequest = request;
            }
            else
            {
                OnPermissionDenied(request);
            }
        }

        /// <summary>
        /// Unmapped types count as not granted.
        /// </summary>
        public override bool CheckPermission(Sydalin.Share.Tools.PermissionManager.PermissionType type)
        {
            string permissionString = PermissionTypeToString(type);

            if (string.IsNullOrEmpty(permissionString))
                return false;

            return ContextCompat.CheckSelfPermission(activity, permissionString) == Android.Content.PM.Permission.Granted;
        }

        public class PermissionRequest : Sydalin.Share.Tools.PermissionRequestBase
        {
            public Android.App.Activity Activity { get; set; }
        }
    }
}
