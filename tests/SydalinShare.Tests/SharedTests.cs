/*
 * Tests the phone's model and tools without a live transfer under test. They cover the saved
 * received-file groups across restarts, the offline store of analytics events whose post failed,
 * the one-request-at-a-time permission flow, and JobQueue ordering. Where stored state matters,
 * Phone() clears isolated storage first.
 */
using System.IO.IsolatedStorage;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Tools;
using Xunit;
using static Sydalin.Share.Tests.Helpers;

namespace Sydalin.Share.Tests
{
    public class SharedTests
    {
        [Fact]
        public async Task ReceivedFiles_DropGoneFilesAtStartAndRemoveFilesDeletesThemAndEmptyGroups()
        {
            var desktop = new Desktop();
            var folder = TempFolder();
            var phone = await PairedPhone(desktop, folder);
            // Two transfers make two saved groups: a and b in the first, c in the second.
            await desktop.Server.Send(new SendingTransfer("t1", Task.FromResult(new List<SendingFile> { desktop.File("a.jpg", 10), desktop.File("b.jpg", 10) }))).Within();
            await desktop.Server.Send(new SendingTransfer("t2", Task.FromResult(new List<SendingFile> { desktop.File("c.jpg", 10) }))).Within();
            await Unpair(phone, desktop);

            // Removing c empties the second group, and removing b leaves only a in the first.
            File.Delete(folder + "c.jpg");
            File.Delete(folder + "b.jpg");
            // A new manager drops missing files, and groups left empty, at start.
            var manager = new ReceivedFilesManager(folder);
            Assert.Equal(new[] { folder + "a.jpg" }, Assert.Single(manager.SavedFilesGroups).Files.Select(f => f.Path));

            // RemoveFiles deletes the file from disk and drops the emptied group. The change is
            // saved, so a fresh manager finds no groups.
            manager.RemoveFiles(new List<string> { folder + "a.jpg" });
            Assert.Empty(manager.SavedFilesGroups);
            Assert.False(File.Exists(folder + "a.jpg"));
            Assert.Empty(new ReceivedFilesManager(folder).SavedFilesGroups);
        }

        [Fact]
        public async Task Analytics_APostThatThrowsIsKeptAndOfferedToTheNextStart()
        {
            // Clears the stored JSON, so only this test's events can be offered.
            Phone();
            var analytics = new Analytics("1.0", "com.evderia.sydalinshare", "device-1", new Logger());

            // Each call posts one event in the background, and a post that throws is kept.
            analytics.ScanBuy();
            analytics.Add(2);

            // The two posts fail one after the other, so a start in between is offered only one.
            List<Event> offered = null;
            // Constructing an OfflineAnalytic offers the kept events to its callback, so the test
            // builds new ones until both events appear.
            await Until(() =>
            {
                new OfflineAnalytic(list => { offered = list; return Task.CompletedTask; });
                return offered?.Count == 2;
            });
            // Sorted by action, because the order in which the two were kept is not fixed.
            var kept = offered.OrderBy(e => e.Data["Action"]).ToList();
            Assert.Equal(new[] { "Add", "Buy Sydalin Neo" }, kept.Select(e => e.Data["Action"]));
            Assert.Equal("2", kept[0].Data["Value"]);
            Assert.Equal("https://stats-api.example/app/events", kept[0].Url.ToString());
        }

        [Fact]
        public async Task OfflineAnalytic_KeepsAtMostOneOverItsLimit()
        {
            Phone();
            // Used only for Save, so no callback is given.
            var store = new OfflineAnalytic(null);
            for (int i = 0; i < 60; i++)
            {
                await store.Save(new Event { Url = new Uri("https://stats-api.example/app/events"), Data = new Dictionary<string, string> { ["n"] = i.ToString() } });
            }

            var offered = Signal<List<Event>>();
            new OfflineAnalytic(list => { offered.TrySetResult(list); return Task.CompletedTask; });
            var kept = await offered.Task.Within();

            // Sixty saves leave 51 events with the newest last, so the oldest ones were dropped.
            Assert.Equal(51, kept.Count);
            Assert.Equal("59", kept.Last().Data["n"]);
        }

        /// <summary>
        /// Records requests instead of asking the system. CheckPermission always answers false, so
        /// every request must be asked. Answer resolves the most recent request.
        /// </summary>
        class Permissions : PermissionManager
        {
            public readonly List<PermissionRequestBase> Asked = new List<PermissionRequestBase>();
            protected override void ProcessPermission(PermissionRequestBase request) => Asked.Add(request);
            public override bool CheckPermission(PermissionType type) => false;
            public void Answer(bool granted)
            {
                if (granted) OnPermissionGranted(Asked.Last()); else OnPermissionDenied(Asked.Last());
            }
        }

        [Fact]
        public void PermissionManager_AsksOneAtATimeAndADenialAsksForManualPermission()
        {
            var permissions = new Permissions();
            var results = new List<bool>();
            var manual = new List<PermissionManager.PermissionType>();
            permissions.OnManualPermissionRequired += manual.Add;
            PermissionRequestBase Request() => new PermissionRequestBase { Type = PermissionManager.PermissionType.Camera, OnResult = results.Add };

            var first = Request();
            permissions.RequestPermission(first);
            // Made while the first is pending, so it waits in the queue and is not asked yet.
            permissions.RequestPermission(Request());
            Assert.Single(permissions.Asked);

            // A denial returns false to OnResult, sets Result, raises the manual-permission event,
            // and moves on to ask the queued request.
            permissions.Answer(false);
            Assert.Equal(new[] { false }, results);
            Assert.False(first.Result);
            Assert.Equal(new[] { PermissionManager.PermissionType.Camera }, manual);
            Assert.Equal(2, permissions.Asked.Count);

            // A grant returns true and raises no manual-permission event.
            permissions.Answer(true);
            Assert.Equal(new[] { false, true }, results);
            Assert.Single(manual);
        }

        [Fact]
        public void JobQueue_RunsQueuedJobsBeforeDeferredOnesOneAtATime()
        {
            var queue = new JobQueue<string>();
            var run = new List<string>();
            var ended = 0;
            queue.Delegate = run.Add;
            queue.OnWorkEnded += () => ended++;

            // An idle queue runs the first job at once; later jobs wait until JobCompleted is
            // called.
            queue.Enqueue("first");
            queue.EnqueueDeferred("deferred");
            queue.Enqueue("second");
            Assert.Equal(new[] { "first" }, run);
            Assert.True(queue.Any(job => job == "first"));

            // The first completion runs "second", because queued jobs go before deferred ones
            // whatever the order they were added in. The next completion runs "deferred".
            queue.JobCompleted();
            queue.JobCompleted();
            Assert.Equal(new[] { "first", "second", "deferred" }, run);
            Assert.Equal(0, ended);
            // OnWorkEnded fires only when a job completes with nothing left to run.
            queue.JobCompleted();
            Assert.Equal(1, ended);
            Assert.False(queue.IsWorking);
        }
    }
}
