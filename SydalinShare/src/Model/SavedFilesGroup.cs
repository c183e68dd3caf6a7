/*
 * Groups saved files under a timestamp and gives a human-readable relative description of that
 * time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Humanizer;

namespace Sydalin.Share.Model
{
    public class SavedFilesGroup
    {
        public List<SavedFile> Files { get; set; }
        public DateTime Timestamp { get; set; }
        public string Description
        {
            get
            {
                try
                {
                    return Timestamp.Humanize();
                }
                catch
                {
                    // If humanizing in the current culture throws, the English culture is used
                    // instead.
                    return Timestamp.Humanize(culture: new CultureInfo("en"));
                }
            }
        }
    }
}
