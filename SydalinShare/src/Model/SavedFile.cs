/*
 * A single saved file, identified only by its path.
 */
namespace Sydalin.Share.Model
{
    public class SavedFile
    {
        public string Path { get; set; }
    }
}
