/*
 * Drives the native engine through CPlayerLib as the WPF windows do, with TestUI standing in for
 * the display so that frames and messages can be checked. Each test gets its own temporary work
 * folder. Objects listed in owned are disposed in list order, players before their UI, and then
 * the folder is deleted. Start repeats the program's setup order: attach the UI, initialize on the
 * work folder, select channel 0, start the decoder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SMPlayer.Tests
{
    /// <summary>
    /// Overrides what the program's CUI overrides, and keeps the first row of each frame it is
    /// shown, read from the buffer CUI would read.
    /// </summary>
    class TestUI : CSharpInterface
    {
        /// <summary>
        /// The engine gets both buffers, and frames are read from them in turn: even-numbered
        /// frames from pData1, odd-numbered ones from pData2.
        /// </summary>
        public int[] pData1, pData2;
        public int width;
        public List<int[]> frames = new List<int[]>();
        public List<string> messages = new List<string>();

        public override void winSetupWH(int w, int h)
        {
            width = w;
            // One int per pixel, so 1280x720 gives 921600 ints per buffer.
            pData1 = new int[w * h];
            pData2 = new int[w * h];
            SMPlayerLib.setupBuffer2(0, pData1, pData2, 1, 1);
        }

        public override void winFrameOut()
        {
            // Frames arrive while the test thread is sleeping and polling, so every access to
            // frames goes through this lock.
            lock (frames)
            {
                int[] buf = frames.Count % 2 == 0 ? pData1 : pData2;
                // Copies only the first width ints, row 0, so a later frame written into the same
                // buffer does not change a stored one.
                frames.Add(buf.Take(width).ToArray());
            }
        }

        public override int winFrameOutComplete() { return 1; }
        public override void winResetView() { }
        /// <summary>
        /// Null reaches native code as a zero pointer through getCPtr.
        /// </summary>
        public override SWIGTYPE_p_void winLockFrame(int arg0) { return null; }
        public override int winUnLockFrame(SWIGTYPE_p_void arg0, int arg1) { return 0; }
        public override void winMsg(string s) { messages.Add(s); }

        public int FrameCount { get { lock (frames) return frames.Count; } }

        public void WaitForFrames(int count)
        {
            // Polls up to 250 times, 20 ms apart, about five seconds, then fails and reports the
            // count reached.
            for (int i = 0; i < 250 && FrameCount < count; i++) Thread.Sleep(20);
            Assert.True(FrameCount >= count, "frames shown: " + FrameCount);
        }
    }

    public class EngineTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so no two tests share a settings folder.
        /// </summary>
        readonly string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
        readonly List<IDisposable> owned = new List<IDisposable>();

        public EngineTests() { Directory.CreateDirectory(work); }

        public void Dispose()
        {
            owned.ForEach(o => o.Dispose());
            Directory.Delete(work, true);
        }

        /// <summary>
        /// An engine set up as MainWindow's constructor and initDecoder set it up.
        /// </summary>
        CPlayerLib Start(TestUI ui)
        {
            CPlayerLib player = new CPlayerLib();
            // Put at the front so the player is disposed before the UI it calls into.
            owned.Insert(0, player);
            owned.Add(ui);
            player.setUI(ui);
            player.initializeDecoder(AppContext.BaseDirectory, work, 1280, 720);
            player.selectChannelNumberOp(0);
            player.firstStartDecoder();
            return player;
        }

        static string[] Fields(string s) { return s.Split(Globals.divider, StringSplitOptions.None); }

        /// <summary>
        /// Field k of every channel, as the menu and the Channels dialog read them.
        /// </summary>
        static string[] Column(CPlayerLib player, int k)
        {
            return Enumerable.Range(0, player.getChannelCount()).Select(n => Fields(player.getChannelNumberStr(n))[k]).ToArray();
        }

        /// <summary>
        /// The same 4095-space buffer and size for every query.
        /// </summary>
        static string Meta(CPlayerLib player, int what) { return player.getMetaText2(what, new string(' ', 4095), 4095); }

        [Fact]
        public void SettingsOutliveANewEngineOnTheSameWorkFolder()
        {
            // The first engine is disposed before the second is created, so the second reads what
            // the first left in the folder. An unset key returns its fallback: 5 for the int, ""
            // for the string.
            using (CPlayerLib first = new CPlayerLib())
            {
                first.initializeDecoder("", work, 1280, 720);
                Assert.Equal(5, first.getSettingInt("NETWORK_JITTER", 5));
                first.setSettingInt("ShowChanName", 1);
                first.setSetting("LastSessionID", "abc");
            }
            using (CPlayerLib second = new CPlayerLib())
            {
                second.initializeDecoder("", work, 1280, 720);
                Assert.Equal(1, second.getSettingInt("ShowChanName", 0));
                Assert.Equal("abc", second.getSettingStr("LastSessionID", ""));
                Assert.Equal("", second.getSettingStr("TextLogo", ""));
            }
        }

        [Fact]
        public void ChannelDialogsEditTheListAndSelectionMarksOneChannel()
        {
            CPlayerLib player = Start(new TestUI());
            string added = player.addChannel("News", 0, "rtp://news", "", "", "", "", "", "", "", 0);
            player.addChannel("Sport", 3, "rtp://sport", "a", "b", "c", "d", "e", "f", "g", 7);
            // Unset strings come back empty and unset numbers as "0"; the new channel is not
            // selected.
            Assert.Equal(new[] { "News", "0", "0", "rtp://news", "", "", "", "", "", "", "", "0" }, Fields(added));
            Assert.Equal(added, player.getChannelNumberStr(0));

            // EditChannel changes the name and address and carries the other fields over.
            string[] f = Fields(player.getChannelNumberStr(1));
            player.editChannelNumber(1, "Sport HD", int.Parse(f[2]), "rtp://hd", f[4], f[5], f[6], f[7], f[8], f[9], f[10], int.Parse(f[11]));
            Assert.Equal(new[] { "Sport HD", "0", "3", "rtp://hd", "a", "b", "c", "d", "e", "f", "g", "7" }, Fields(player.getChannelNumberStr(1)));

            Assert.Equal(1, player.selectChannelNumberOp(1));
            Assert.Equal(0, player.selectChannelNumberOp(0));
            // There is no index 2 among two channels, so the call returns -1 and channel 0 stays
            // marked.
            Assert.Equal(-1, player.selectChannelNumberOp(2));
            Assert.Equal(new[] { "1", "0" }, Column(player, 1));
            Assert.Equal("News", Meta(player, 3));

            player.duplicateChannelNumber(0);
            // The copy goes right after the original and does not take over the selection flag.
            Assert.Equal(new[] { "News", "News", "Sport HD" }, Column(player, 0));
            Assert.Equal(new[] { "1", "0", "0" }, Column(player, 1));
            player.swapChannels(0, 2);
            // Trace: swap(0,2) gives Sport HD, News, News with the marked News last. Deleting 1
            // leaves Sport HD and the marked News.
            player.deleteChannelNumber(1);
            player.swapChannels(1, 5);
            Assert.Equal(new[] { "Sport HD", "News" }, Column(player, 0));
            Assert.Equal(new[] { "0", "1" }, Column(player, 1));

            player.revertChannelChanges();
            // Reverting goes back to the list the engine started with, which was empty here.
            Assert.Equal(0, player.getChannelCount());
        }

        [Fact]
        public void PlayingAChannelGivesChangingOpaqueFramesUntilStopped()
        {
            TestUI ui = new TestUI();
            CPlayerLib player = Start(ui);
            player.addChannel("News", 0, "rtp://news", "", "", "", "", "", "", "", 0);
            player.selectChannelNumberOp(0);
            player.restartChannel();

            ui.WaitForFrames(3);
            Assert.NotEqual(ui.frames[1], ui.frames[2]);
            // Frame 0 is not checked. Frames 1 and 2 must differ, and every pixel must have 0xFF
            // in its top byte.
            Assert.All(ui.frames[1].Concat(ui.frames[2]), px => Assert.Equal(0xFFu, (uint)px >> 24));
            Assert.StartsWith("1Video" + Globals.divider[0] + "1280x720", Meta(player, 1));
            Assert.StartsWith("Playing News", player.getStatusText(0));

            // An empty string stops output: after 100 ms to settle, no frame arrives during the
            // next 300 ms.
            player.restartDecoder("");
            Thread.Sleep(100);
            int shown = ui.FrameCount;
            Thread.Sleep(300);
            Assert.Equal(shown, ui.FrameCount);
            Assert.Equal(0, player.getAudioLevel(-1));
            Assert.Equal("2Video" + Globals.divider[0] + "no signal", Meta(player, 1));
        }

        [Fact]
        public void RestartWithNothingSelectedTellsTheUI()
        {
            TestUI ui = new TestUI();
            CPlayerLib player = Start(ui);
            // Start selected index 0 of an empty list, so nothing plays. The single message is
            // already there when restartChannel returns.
            player.restartChannel();
            Assert.Single(ui.messages);
            Assert.Equal(0, ui.FrameCount);
        }

        [Fact]
        public void ASessionLinkGivesItsIDAndPlays()
        {
            TestUI ui = new TestUI();
            CPlayerLib player = Start(ui);
            Assert.Equal("k42", player.setupSessionIDStr(" https://example.invalid/join?session=k42 "));
            // -2 plays the session rather than a list channel, so Meta index 3 reads "Session
            // k42".
            player.selectChannelNumberOp(-2);
            player.restartChannel();
            ui.WaitForFrames(1);
            Assert.Equal("Session k42", Meta(player, 3));
        }

        [Fact]
        public void AUrlIsHandedToTheRunningSharedInstance()
        {
            CPlayerLib shared = new CPlayerLib(), second = new CPlayerLib();
            owned.AddRange(new[] { second, shared });
            Assert.Equal(0, shared.checkSetShared("https://example.invalid/s/first"));
            Assert.Equal(0, shared.checkSetShared(""));
            // The second instance hands its URL to the first and gets 1, then the first sees 2
            // until it reads the URL.
            Assert.Equal(1, second.checkSetShared("https://example.invalid/s/next"));

            Assert.Equal(2, shared.checkSetShared(""));
            Assert.Equal(2, shared.checkHttpRequest());
            // The URL that was passed on yields its last path segment as the session ID, and the
            // pending state then clears back to 0.
            Assert.Equal("next", shared.setupSessionIDStr(shared.getURL()));
            Assert.Equal(0, shared.checkSetShared(""));

            shared.Dispose();
            // With the first instance gone, the second takes over the shared role and gets 0.
            Assert.Equal(0, second.checkSetShared("https://example.invalid/s/last"));
        }

        [Fact]
        public void AboutTextHasTheFourLinesTheAboutWindowShows()
        {
            using (CPlayerLib player = new CPlayerLib())
                Assert.Equal(4, player.getAboutText().Split(Globals.divider13, StringSplitOptions.None).Length);
        }
    }
}
