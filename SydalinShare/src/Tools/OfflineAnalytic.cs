/*
 * Keeps failed analytics events in a JSON file in isolated storage so they survive restarts. The
 * constructor starts ReadState, which recovers from an interrupted write, loads the stored events
 * and gives them to the callback for resending; Save appends one event and rewrites the file. Each
 * write goes to a temp file that is then moved over the main file. An AsyncLock makes a Save wait
 * for the startup load and for other saves.
 */
using Newtonsoft.Json;
using Nito.AsyncEx;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading.Tasks;

namespace Sydalin.Share.Tools
{
    public class OfflineAnalytic
    {
        private IsolatedStorageFile storage;

        private readonly string stateFileName = "analytics.json";
        private readonly string tempStateFileName = "analytics_temp.json";
        /// <summary>
        /// With this cap, Save trims the list to 50 and then appends, so the list holds at most 51
        /// events after a save.
        /// </summary>
        private readonly int limit = 50;

        private List<Event> data = new List<Event>();
        private readonly Func<List<Event>, Task> onBackupRequired;

        private AsyncLock asyncLock = new AsyncLock();

        public OfflineAnalytic(Func<List<Event>, Task> onBackupRequired)
        {
            this.onBackupRequired = onBackupRequired;
            // ReadState is not awaited, so the constructor returns before loading ends; a Save
            // that arrives early waits on the lock.
            ReadState();
        }

        public async Task Save(Event e)
        {
            using (await asyncLock.LockAsync())
            {
                // The oldest events are at the front and are dropped first.
                while (data.Count > limit)
                {
                    data.RemoveAt(0);
                }

                data.Add(e);
                await SaveState();
            }
        }

        public async Task Clear()
        {
            // Takes no lock: its only caller, the resend at start, runs inside ReadState's lock, which
            // also holds a Save back until it ends.
            data.Clear();
            await SaveState();
        }

        private async Task ReadState()
        {
            storage = IsolatedStorageFile.GetUserStoreForApplication();

            try
            {
                using (await asyncLock.LockAsync())
                {
                    // A leftover temp file means a write stopped before its move, so the temp copy
                    // is taken as the newest state.
                    if (storage.FileExists(tempStateFileName))
                    {
                        if (storage.FileExists(stateFileName))
                        {
                            storage.DeleteFile(stateFileName);
                        }
                        storage.MoveFile(tempStateFileName, stateFileName);
                    }
                    // OpenOrCreate gives an empty file on the first run, so deserializing yields
                    // null, AddRange throws and the catch leaves the list empty.
                    using (var file = storage.OpenFile(stateFileName, FileMode.OpenOrCreate, FileAccess.Read))
                    {
                        using (var reader = new StreamReader(file))
                        {
                            var state = await reader.ReadToEndAsync();

                            var list = JsonConvert.DeserializeObject<List<Event>>(state);
                            data.AddRange(list);
                            if (list.Count > 0)
                            {
                                // The callback is awaited while the lock is held, so a resend and
                                // its Clear finish before any Save can change the list.
                                await onBackupRequired?.Invoke(list);
                            }
                            
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The caller must hold the lock, or run under ReadState's lock, because this serializes
        /// the shared list.
        /// </summary>
        private async Task SaveState()
        {
            try
            {
                using (var file = storage.OpenFile(tempStateFileName, FileMode.Create, FileAccess.Write))
                {
                    using (var writer = new StreamWriter(file))
                    {
                        var state = JsonConvert.SerializeObject(data);
                        await writer.WriteAsync(state);
                        writer.Flush();
                        writer.Close();
                        // The old file is deleted first because MoveFile does not replace an
                        // existing file; the move happens only after the writer is closed.
                        storage.DeleteFile(stateFileName);
                        storage.MoveFile(tempStateFileName, stateFileName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Pairs the form fields of an event with the URL they were posted to, so the resend can group
    /// them by endpoint.
    /// </summary>
    public class Event
    {
        public Uri Url { get; set; }
        public Dictionary<string, string> Data { get; set; }
    }
}
