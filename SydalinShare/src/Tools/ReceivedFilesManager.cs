/*
 * Keeps the groups of received files, newest first, and stores them as JSON in isolated storage,
 * dropping entries whose files are gone. The constructor loads the saved list, prunes it against
 * the folder and writes it back. Each completed ReceivingTransfer adds a group and saves again.
 * Mirroring transfers are not stored: their completion only records the last transfer and may
 * raise OnMirrorCompleted. The demo group lives in memory, though a save while it is listed writes
 * it too.
 */
using Sydalin.Share.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;

namespace Sydalin.Share.Tools
{
    public class ReceivedFilesManager
    {
        public event Action<MirroringTransfer> OnMirrorCompleted;
        public event Action OnMirrorEnded;

        /// <summary>
        /// Set to true by each completed receive; nothing in this class sets it back.
        /// </summary>
        public bool IsNewFilesAvailable { get; set; }
        public List<SavedFilesGroup> SavedFilesGroups { get; } = new List<SavedFilesGroup>();

        private readonly string folder;

        private IsolatedStorageFile storage;
        
        private readonly string stateFileName = "state.json";
        private readonly string tempStateFileName = "state_temp.json";

        MirroringTransfer lastCompletedMirror;
        SavedFilesGroup demoGroup;

        public ReceivedFilesManager(string folder)
        {
            this.folder = folder;
            ReadState();
            CleanupDeletedFiles();
            // Writes the pruned list back so that entries with missing files are gone from the
            // file as well.
            SaveState();

            // Dated five minutes before construction; its paths are bare names, not under the
            // folder.
            demoGroup = new SavedFilesGroup()
            {
                Timestamp = DateTime.Now - TimeSpan.FromMinutes(5),
                Files = new List<SavedFile>()
                {
                    new SavedFile { Path = "demo1.jpg" },
                    new SavedFile { Path = "demo2.jpg" },
                    new SavedFile { Path = "demo3.jpg" }
                }
            };
        }

        public void AddDemoFiles()
        {
            // No duplicate check: two calls add the group twice, and one RemoveDemoFiles removes
            // only the first copy.
            SavedFilesGroups.Add(demoGroup);
        }

        public void RemoveDemoFiles()
        {
            if (SavedFilesGroups.Contains(demoGroup))
            {
                SavedFilesGroups.Remove(demoGroup);
            }
        }

        public MirroringTransfer ReceiveMirror(string id, long totalSize, bool isPaused, bool isShare)
        {
            var transfer = new MirroringTransfer(id, totalSize)
            {
                IsPaused = isPaused,
                IsShare = isShare
            };
            // MirrorCompleted unsubscribes itself, so each transfer is handled once.
            transfer.OnCompleted += MirrorCompleted;

            return transfer;
        }

        public void MirrorEnded()
        {
            OnMirrorEnded?.Invoke();
            // Cleared after the event so that OnMirrorEnded handlers can still read
            // GetLastCompletedMirror.
            lastCompletedMirror = null;
        }

        public ReceivingTransfer ReceiveFiles(string id, int fileCount, long totalSize)
        {
            var transfer = new ReceivingTransfer(folder, id, fileCount, totalSize);
            transfer.OnCompleted += OnCompleted;

            return transfer;
        }

        public MirroringTransfer GetLastCompletedMirror() => lastCompletedMirror;

        void MirrorCompleted(MirroringTransfer transfer)
        {
            transfer.OnCompleted -= MirrorCompleted;
            lastCompletedMirror = transfer;
            // A transfer that is not paused is always reported, and a paused one is reported only
            // when it is a share. A paused non-share is still kept as the last mirror.
            if (!transfer.IsPaused || transfer.IsShare)
            {
                OnMirrorCompleted?.Invoke(transfer);
            }
        }

        void OnCompleted(ReceivingTransfer transfer)
        {
            transfer.OnCompleted -= OnCompleted;

            // Inserting at index 0 keeps the newest group first.
            SavedFilesGroups.Insert(0, new SavedFilesGroup()
            {
                Timestamp = DateTime.Now,
                Files = new List<SavedFile>(transfer.Files.Select(f => new SavedFile()
                {
                    Path = f.Path,
                }))
            });
            SaveState();

            IsNewFilesAvailable = true;
        }

        void ReadState()
        {
            storage = IsolatedStorageFile.GetUserStoreForApplication();

            try
            {
                // Same recovery as for the analytics file: a leftover temp file is taken as the
                // newest state.
                if (storage.FileExists(tempStateFileName))
                {
                    if (storage.FileExists(stateFileName))
                    {
                        storage.DeleteFile(stateFileName);
                    }
                    storage.MoveFile(tempStateFileName, stateFileName);
                }
                using (var file = storage.OpenFile(stateFileName, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    using (var reader = new StreamReader(file))
                    {
                        var state = reader.ReadToEnd();

                        var groups = JsonConvert.DeserializeObject<List<SavedFilesGroup>>(state);
                        // An empty or new file deserializes to null, AddRange throws and the catch
                        // leaves the list empty.
                        SavedFilesGroups.AddRange(groups);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void CleanupDeletedFiles()
        {
            // Both loops run backwards so that RemoveAt does not shift items that have not been
            // visited yet.
            for (int i = SavedFilesGroups.Count - 1; i >= 0; i--)
            {
                for (int j = SavedFilesGroups[i].Files.Count - 1; j >= 0; j--)
                {
                    // Only the name after the last '/' is kept and rebuilt as folder + name, so
                    // "/old/a.jpg" becomes folder + "a.jpg". This requires folder to end with a
                    // separator, since the two are joined by plain concatenation.
                    var name = SavedFilesGroups[i].Files[j].Path.Substring(SavedFilesGroups[i].Files[j].Path.LastIndexOf("/") + 1);
                    if (!File.Exists(folder + name))
                    {
                        SavedFilesGroups[i].Files.RemoveAt(j);
                    }
                    else
                    {
                        SavedFilesGroups[i].Files[j].Path = folder + name;
                    }
                }

                // A group left with no files is dropped.
                if (SavedFilesGroups[i].Files.Count == 0)
                {
                    SavedFilesGroups.RemoveAt(i);
                }
            }
        }

        private void SaveState()
        {
            try
            {
                using (var file = storage.OpenFile(tempStateFileName, FileMode.Create, FileAccess.Write))
                {
                    using (var writer = new StreamWriter(file))
                    {
                        var state = JsonConvert.SerializeObject(SavedFilesGroups);
                        writer.Write(state);
                        writer.Flush();
                        writer.Close();
                        // The old file is deleted first because MoveFile does not replace an
                        // existing destination.
                        storage.DeleteFile(stateFileName);
                        storage.MoveFile(tempStateFileName, stateFileName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each path is removed from the first group that lists it, a group left empty is removed,
        /// and the file is deleted from disk even if no group listed it. An error on one path is
        /// swallowed and the rest continue; the list is saved once at the end.
        /// </summary>
        public void RemoveFiles(List<string> selectedFiles)
        {
            foreach (var s in selectedFiles)
            {
                try
                {
                    bool found = false;
                    foreach (var g in SavedFilesGroups)
                    {
                        foreach (var f in g.Files)
                        {
                            if (f.Path.Equals(s))
                            {
                                g.Files.Remove(f);
                                found = true;
                                // Breaking right after Remove stops the foreach before it moves on
                                // over the changed list, which would throw.
                                break;
                            }
                        }

                        if (found)
                        {
                            if (g.Files.Count > 0)
                            {
                                break;
                            }
                            else
                            {
                                // The outer foreach is left right after this removal for the same
                                // reason.
                                SavedFilesGroups.Remove(g);
                                break;
                            }
                        }
                    }
                    File.Delete(s);
                }
                catch (Exception)
                {
                }
            }

            SaveState();
        }
    }
}
