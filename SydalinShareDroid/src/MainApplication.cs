/*
 * Runs once per process before any activity: it loads or creates a stable device id and gives
 * LocalNetworkManager its received files store and its analytics.
 */
using System;
using Android.App;
using Android.Runtime;
using Sydalin.Share.Droid.Tools;
using Sydalin.Share.Tools;

namespace Sydalin.Share.Droid
{
    /// <summary>
    /// Gives the shared LocalNetworkManager the received files store and the analytics that every
    /// screen reads, before the first screen opens.
    /// </summary>
    [Application]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            var prefs = GetSharedPreferences("prefs", Android.Content.FileCreationMode.Private);
            var deviceId = prefs.GetString("deviceId", null);
            // On first launch no id is stored, so a Guid is made and saved; later launches reuse
            // that same value.
            if (deviceId == null)
            {
                deviceId = Guid.NewGuid().ToString();
                prefs.Edit().PutString("deviceId", deviceId).Apply();
            }

            var manager = LocalNetworkManager.Instance;
            manager.ReceivedFilesManager = new ReceivedFilesManager(StorageHelper.GetPrivateStorageFolder(this));
            // Analytics reads manager.Logger, so the logger must already be set on the shared
            // manager at this point.
            manager.Analytics = new Analytics(typeof(MainApplication).Assembly.GetName().Version.ToString(), PackageName, deviceId, manager.Logger);
        }
    }
}
