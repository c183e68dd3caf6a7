/*
 * Turns UI actions into analytics events and posts them as form-encoded fields over HTTP. Each
 * tracking method calls SendEvent, which builds a dictionary of device id, UTC time, screen,
 * category, action, optional label and value, and the connection id when connected. SendEvent
 * hands that dictionary to SendReport, which posts it to the events endpoint; OnConnected instead
 * sends a relation record to the second endpoint. A post that throws is logged and passed to
 * OfflineAnalytic to be stored on disk. When OfflineAnalytic loads stored events at construction,
 * it calls back OnBackupRequired, which resends them in batches grouped by URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Sydalin.Share.Networking;

namespace Sydalin.Share.Tools
{
    public class Analytics
    {
        private readonly string appVersion;
        private readonly string bundleId;
        private readonly string deviceId;
        private readonly Logger logger;
        private readonly HttpClient httpClient;
        private readonly OfflineAnalytic offlineAnalytic;
        private readonly Uri url = new Uri("https://stats-api.example/app/events");
        private readonly Uri appRelationUrl = new Uri("https://stats-api.example/app/mobile/app-relation");

        /// <summary>
        /// Starts at -1 so the first reported step of zero or more always differs and is sent.
        /// </summary>
        private int currentOnboardingStep = -1;

        public Analytics(string appVersion, string bundleId, string deviceId, Logger logger)
        {
            this.appVersion = appVersion;
            this.bundleId = bundleId;
            this.deviceId = deviceId;
            this.logger = logger;

            httpClient = new HttpClient();
            offlineAnalytic = new OfflineAnalytic(OnBackupRequired);
        }

        public void OnboardingStep(int step)
        {
            // Only a change of step is reported: calls with 2, 2, 3 send Step_2 once and Step_3
            // once.
            if (currentOnboardingStep != step)
            {
                currentOnboardingStep = step;
                SendEvent("Onboarding", "Onboarding", "Show Onbording Screen", $"Step_{step}");
            }
        }

        /// <summary>
        /// The screen is "Onboarding" during onboarding and "Conection Error" otherwise, spelled as
        /// the receiving side gets it.
        /// </summary>
        public void OnboardingBuy(bool isOnboarding) => SendEvent(isOnboarding ? "Onboarding" : "Conection Error", "Global", "Buy Sydalin Neo");

        public void OnboardingGallery(bool isOnboarding) => SendEvent(isOnboarding ? "Onboarding" : "Conection Error", "Global", "Imported Images");

        public void ScanBuy() => SendEvent("Scan QR", "Global", "Buy Sydalin Neo");

        public void ScanBack() => SendEvent("Scan QR", "Global", "Back");

        public void SendPhotos() => SendEvent("Main", "Global", "Send Photos To Sydalin Neo");

        public void Mirror() => SendEvent("Main", "Global", "Mirror Sydalin Neo");

        public void Gallery() => SendEvent("Main", "Global", "Imported Images");

        /// <summary>
        /// Sent with the label "quantity" and the count as Value.
        /// </summary>
        public void Add(int count) => SendEvent("Main", "Gallery", "Add", "quantity", count);

        public void AddCancel() => SendEvent("Main", "Gallery", "Back");

        public void PreviewBack() => SendEvent("Selected Images", "Selected Images", "Back");

        public void PreviewSend(bool isSuccess, int count) => SendEvent("Selected Images", "Selected Images", "Send To Sydalin Neo", isSuccess ? "Success" : "Error", count);

        public void ScanResult(bool success, bool onboarding)
            => LocalNetworkManager.Instance.Analytics.SendEvent(onboarding ? "Onboarding" : "Conection Error", "Global", "Scan QR", success ? "Success" : "Error");

        public void OnConnected(string desktopUID, string desktopBundleId, string connectionId)
        {
            // This record links this phone to the desktop app it joined, and it carries none of
            // the common event fields such as Date or Version.
            var data = new Dictionary<string, string>()
            {
                ["mobileUid"] = deviceId,
                ["appUid"] = desktopUID,
                ["appBundleId"] = desktopBundleId,
                ["mobileBundleId"] = bundleId,
                ["connectionId"] = connectionId
            };
            SendReport(data, appRelationUrl);
        }

        public void ImportedImagesSelect() => SendEvent("Imported Images", "Imported Images", "Select");
        public void ImportedImagesBack() => SendEvent("Imported Images", "Imported Images", "Back");
        public void ImportedImagesCancel() => SendEvent("Imported Images", "Imported Images", "Cancel");
        public void ImportedImagesDelete() => SendEvent("Imported Images", "Imported Images", "Delete");

        public void ImportedImagesShare(int quantity) => SendEvent("Imported Images", "Imported Images", "Share", null, quantity);

        public void PreviewShare(int quantity) => SendEvent("Selected Images", "Selected Images", "Share", null, quantity);

        void SendEvent(string screen, string category, string action, string label = null, int? value = null)
        {
            // Date is a 14-digit UTC stamp, year first, down to seconds.
            var data = new Dictionary<string, string>
            {
                ["UID"] = deviceId,
                ["Date"] = DateTime.UtcNow.ToString("yyyyMMddHHmmss"),
                ["Screen"] = screen,
                ["Category"] = category,
                ["Action"] = action,
                ["Label"] = label,
                ["Version"] = appVersion,
                ["Bundle_id"] = bundleId
            };
            // Value is added only when a number is given; share events pass a null label together
            // with a quantity.
            if (value.HasValue)
            {
                data.Add("Value", value.Value.ToString());
            }

            // The connection id is attached only while LocalNetworkManager reports an id and an
            // open connection.
            if (LocalNetworkManager.Instance.ConnectionId != null && LocalNetworkManager.Instance.IsConnected)
            {
                data.Add("connectionId", LocalNetworkManager.Instance.ConnectionId);
            }
            
            // The task is not awaited, so callers never wait on the network; SendReport handles
            // its own failures.
            SendReport(data);
        }

        async Task SendReport(Dictionary<string, string> dict, Uri url = null)
        {
            // A null url means the default events endpoint.
            url = url ?? this.url;

            try
            {
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = url,
                    Content = new FormUrlEncodedContent(dict),
                };

                // Only an exception from SendAsync reaches the catch; the response itself is not
                // read.
                await httpClient.SendAsync(request);
            }
            catch (Exception e)
            {
                logger.LogException(e, "analytics");

                // The event is stored with its URL so that the later resend posts it to the same
                // endpoint.
                SaveToFile(dict, url);
            }
        }
        

        /// <summary>
        /// Events are resent one POST per URL; for example, three event records and one relation
        /// record make two POSTs. After a failed batch, later groups are skipped and the store is
        /// not cleared, so everything is tried again at the next start.
        /// </summary>
        async Task OnBackupRequired(List<Event> data)
        {
            var groups = data.GroupBy(d => d.Url);

            bool sendResult = true;
            foreach (var g in groups)
            {
                var url = g.Key;
                var list = g.Select(d => d.Data).ToList();
                if (sendResult)
                {
                    sendResult = await SendBatch(list, url);
                }
            }

            if (sendResult)
            {
                await offlineAnalytic.Clear();
            }
        }

        /// <summary>
        /// The whole list goes as a single form field named "json" that holds the serialized list
        /// of dictionaries; the result is true unless sending threw.
        /// </summary>
        async Task<bool> SendBatch(List<Dictionary<string, string>> data, Uri url)
        {
            try
            {
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = url,
                    Content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("json", Newtonsoft.Json.JsonConvert.SerializeObject(data))
                    }),
                };

                await httpClient.SendAsync(request);
                return true;
            }
            catch (Exception e)
            {
                logger.LogException(e, "analytics batch");
            }

            return false;
        }

        void SaveToFile(Dictionary<string, string> data, Uri uri)
        {
            var e = new Event {Data = data, Url = uri};
            // Save runs on the thread pool without being awaited, and OfflineAnalytic's lock
            // orders it against other saves and the startup load.
            Task.Run(() => offlineAnalytic.Save(e));
        }
    }
}
