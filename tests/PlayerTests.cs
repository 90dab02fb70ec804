/*
 * Tests the movie player and the movie viewer dialog. MFMoviePlayer is opened on sample files
 * without window handles and driven through open, pause, scrub, rate change and play, with
 * positions and durations in 100-ns units. The dialog tests write recordings into the folder from
 * InFreshFolder: tab-separated logs, with or without an mp4 beside them. They then work the dialog
 * through its controls and key handlers, while a timer answers each modal dialog it opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FF14TextReader;
using MediaFoundation;
using Xunit;

namespace Tests
{
    public class MFMoviePlayerTests
    {
        /// <summary>
        /// About ten seconds long, as the duration check below expects, read from the data folder
        /// beside the test assembly.
        /// </summary>
        private static readonly string movie = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "recording.mp4");

        private static void WaitForState(MFMoviePlayer player, MFMoviePlayer.PlayerState state)
        {
            // Polls every 10 ms for at most 300 tries, about three seconds, then asserts, so a
            // timeout reports the state actually reached.
            for (int i = 0; i < 300 && player.GetState() != state; i++)
            {
                Thread.Sleep(10);
            }
            Assert.Equal(state, player.GetState());
        }

        [Fact]
        public void OpensPlaysPausesScrubsAndChangesRate()
        {
            MFMoviePlayer player = new MFMoviePlayer(IntPtr.Zero, IntPtr.Zero);
            List<float> rates = new List<float>();
            // Records each base rate the player announces, so the order of changes can be checked
            // below.
            player.UpdateBaseRate += (sender, e) => rates.Add((float)e.Value);

            Assert.Equal(HResult.S_OK, player.OpenURL(movie));
            // Opening alone starts playback; no Play call comes first.
            WaitForState(player, MFMoviePlayer.PlayerState.Started);
            // 99,000,000 to 101,000,000 units of 100 ns is 9.9 to 10.1 seconds.
            Assert.InRange(player.MovieInnerAttr.Duration, 99000000L, 101000000L);
            Assert.True(player.CanSeek() && player.CanScrub());

            player.Pause();
            WaitForState(player, MFMoviePlayer.PlayerState.Paused);
            long paused = player.GetCurrentPosition();
            // While paused, the position must not move at all over 100 ms.
            Thread.Sleep(100);
            Assert.Equal(paused, player.GetCurrentPosition());

            // Scrubbing from pause to 5 s must end back in Paused at exactly 50,000,000.
            player.StartScrub();
            player.Scrub(50000000L);
            player.EndScrub();
            Thread.Sleep(300);
            WaitForState(player, MFMoviePlayer.PlayerState.Paused);
            Assert.Equal(50000000L, player.GetCurrentPosition());

            player.UpBaseRate();
            player.Play();
            WaitForState(player, MFMoviePlayer.PlayerState.Started);
            Thread.Sleep(500);
            // 1.0 arrives before UpBaseRate, and the step up gives 2.0. About 500 ms at 2.0 adds
            // about 10,000,000 units, and the range of 8,000,000 to 16,000,000 past 5 s leaves
            // room for timing.
            Assert.Equal(new[] { 1.0f, 2.0f }, rates);
            Assert.InRange(player.GetCurrentPosition(), 50000000L + 8000000L, 50000000L + 16000000L);

            // A scrub while playing seeks to 2 s and leaves the player Started, inside 2 to 3 s.
            player.Scrub(20000000L);
            WaitForState(player, MFMoviePlayer.PlayerState.Started);
            Assert.InRange(player.GetCurrentPosition(), 20000000L, 30000000L);
            player.Shutdown();
        }

        [Fact]
        public void AudioOnlyFilePlaysWithoutVideo()
        {
            MFMoviePlayer player = new MFMoviePlayer(IntPtr.Zero, IntPtr.Zero);
            Assert.Equal(HResult.S_OK, player.OpenURL(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "audio.mp4")));
            WaitForState(player, MFMoviePlayer.PlayerState.Started);
            // A file with only an audio track still opens and plays, but reports no video.
            Assert.False(player.HasVideo());
            player.Shutdown();
        }

        [Fact]
        public void MissingFileFailsAndStaysReady()
        {
            MFMoviePlayer player = new MFMoviePlayer(IntPtr.Zero, IntPtr.Zero);
            // Failure HRESULTs have the top bit set, so they are negative as int; the state must
            // stay Ready.
            Assert.True(player.OpenURL(movie + ".missing") < 0);
            Assert.Equal(MFMoviePlayer.PlayerState.Ready, player.GetState());
            player.Shutdown();
        }
    }

    public class MovieViewerDialogTests : InFreshFolder
    {
        /// <summary>
        /// Base time of every log row; the offsets below are ticks of 100 ns, so 5000000 is half a
        /// second.
        /// </summary>
        private static readonly long Start = new DateTime(2024, 1, 1, 12, 0, 0).Ticks;

        private readonly MainForm mainForm;
        private readonly MovieViewerDialog dialog;
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// A WinForms timer fires on the UI thread, even while a modal dialog's message loop holds
        /// up the test's call, so it can answer that dialog.
        /// </summary>
        private readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer() { Interval = 100 };

        public MovieViewerDialogTests()
        {
            mainForm = new MainForm();
            Recording("20240101120000", true, true);
            Recording("20240102120000", true, true);
            // The third recording has a log but no movie.
            Recording("20240103120000", false, true);
            dialog = new MovieViewerDialog(mainForm);
            dialog.Show();
            Ui.Pump(200);
            answerer.Tick += AnswerDialogs;
            answerer.Start();
        }

        public override void Dispose()
        {
            answerer.Dispose();
            dialog.Close();
            mainForm.Dispose();
            base.Dispose();
        }

        /// <summary>Writes &lt;id&gt;_log.dat, with &lt;id&gt;.mp4 beside it if asked.</summary>
        private void Recording(string id, bool withMovie, bool withMeta, string folder = "tmp_movie")
        {
            // Six rows at 0.5, 2, 3.5, 5, 6.5 and 8 s after Start, then a metadata row whose third
            // and fourth fields are Start and Start plus 10 s.
            string[] rows =
            {
                "0\t" + (Start + 5000000) + "\t0\t10\tAlice\thello world",
                "0\t" + (Start + 20000000) + "\t0\t43\t\tゴブリンは「ファイア」を唱えた。",
                "0\t" + (Start + 35000000) + "\t0\t41\t\tAlice attacks",
                "0\t" + (Start + 50000000) + "\t0\t58\t\tゴブリンを倒した。",
                "0\t" + (Start + 65000000) + "\t0\t14\tBob\tparty chat",
                "0\t" + (Start + 80000000) + "\t0\t30\tCarol\tyell here",
                "__META__\tx\t" + Start + "\t" + (Start + 100000000) + "\t2",
            };
            // Without metadata, only the first six rows are written.
            File.WriteAllLines(Path.Combine(dir, folder, id + "_log.dat"), withMeta ? rows : rows.Take(6));
            if (withMovie)
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "recording.mp4"), Path.Combine(dir, folder, id + ".mp4"));
            }
        }

        /// <summary>Answers message boxes with Yes or OK, and the type filter dialog without chatParty.</summary>
        private void AnswerDialogs(object sender, EventArgs e)
        {
            // Copied first, because answering a dialog closes it and changes OpenForms during the
            // loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form is LogFilterDialog filter)
                {
                    foreach (CheckBox box in filter.Controls.Find("flpTypes", true)[0].Controls)
                    {
                        box.Checked = box.Text != "chatParty";
                    }
                    Find<Button>(filter, "btnOK").PerformClick();
                }
                else if (form.GetType().Name == "MessageBoxForm")
                {
                    // Message boxes are found by type name. The caption is recorded, and
                    // DialogResult is set from the Yes or OK button, else Yes, which closes the
                    // box.
                    messages.Add(form.Text);
                    Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.DialogResult == DialogResult.OK);
                    form.DialogResult = (yes != null) ? yes.DialogResult : DialogResult.Yes;
                }
            }
        }

        private ListBox MovieList
        {
            get { return Find<ListBox>(dialog, "lbMovieList"); }
        }

        private string[] Listed()
        {
            return MovieList.Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        private MFMoviePlayer Player
        {
            get { return Get<MFMoviePlayer>(dialog, "player"); }
        }

        private void Open(string id)
        {
            // Plays the named recording from the context menu, then waits until the pause button
            // is enabled.
            MovieList.SelectedIndex = Array.IndexOf(Listed(), id);
            Find<ListBox>(dialog, "lbMovieList").ContextMenuStrip.Items["tsmiPlay"].PerformClick();
            Ui.WaitFor(() => Find<PictureButton>(dialog, "pbMoviePause").Enabled);
        }

        private void Key(Keys key, bool up = false)
        {
            // Calls the dialog's key handlers directly, with Control held alongside the key.
            Call(dialog, up ? "MovieViewerDialog_KeyUp" : "MovieViewerDialog_KeyDown", dialog, new KeyEventArgs(Keys.Control | key));
        }

        private ListView Log
        {
            get { return Find<ListView>(dialog, "lvLog"); }
        }

        [Fact]
        public void ListsPairsNewestFirstRefreshesAndFolds()
        {
            // Only the two recordings with both files are listed, newest first. One written later
            // appears at the top with no refresh call.
            Assert.Equal(new[] { "20240102120000", "20240101120000" }, Listed());
            Recording("20240104120000", true, true);
            Ui.WaitFor(() => Listed().Length == 3);
            Assert.Equal("20240104120000", Listed()[0]);

            Button toggle = Find<Button>(dialog, "btnListToggle");
            // Each click collapses or restores the splitter's list pane.
            toggle.PerformClick();
            Assert.True(Find<SplitContainer>(dialog, "movieListSplitter").Panel2Collapsed);
            toggle.PerformClick();
            Assert.False(Find<SplitContainer>(dialog, "movieListSplitter").Panel2Collapsed);
        }

        [Fact]
        public void StoresAndDeletesARecording()
        {
            ContextMenuStrip menu = MovieList.ContextMenuStrip;
            // Index 1 is the older recording. Storing moves both its movie and its log into
            // store_movie and removes it from the temporary list.
            MovieList.SelectedIndex = 1;
            menu.Items["tsmiStore"].PerformClick();
            Assert.True(File.Exists(Path.Combine(dir, "store_movie", "20240101120000.mp4")));
            Assert.True(File.Exists(Path.Combine(dir, "store_movie", "20240101120000_log.dat")));
            Assert.False(File.Exists(Path.Combine(dir, "tmp_movie", "20240101120000.mp4")));
            Ui.WaitFor(() => Listed().SequenceEqual(new[] { "20240102120000" }));

            Find<RadioButton>(dialog, "radMovieStoreList").Checked = true;
            Ui.WaitFor(() => Listed().SequenceEqual(new[] { "20240101120000" }));
            MovieList.SelectedIndex = 0;
            // Deleting asks one question, answered Yes by AnswerDialogs, and removes both files
            // from the store.
            menu.Items["tsmiDelete"].PerformClick();
            Assert.Single(messages);
            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "store_movie")));
        }

        [Fact]
        public void PlaysWithTheButtonsAndKeys()
        {
            Open("20240101120000");
            Label time = Find<Label>(dialog, "lbPlayTime");
            Label rate = Find<Label>(dialog, "lbRate");
            // The duration shows as 00:00:10 after the slash.
            Assert.EndsWith(" / 00:00:10", time.Text);

            // Ctrl+Up brings the rate to 2.00, and two Ctrl+Down presses bring it to 0.75.
            Key(Keys.Up);
            Ui.WaitFor(() => rate.Text == "x 2.00");
            Key(Keys.Down);
            Key(Keys.Down);
            Ui.WaitFor(() => rate.Text == "x 0.75");

            // Space pauses and enables the play button; pressing that button plays again and
            // enables fast forward.
            Key(Keys.Space);
            Ui.WaitFor(() => Find<PictureButton>(dialog, "pbMoviePlay").Enabled);
            Assert.Equal(MFMoviePlayer.PlayerState.Paused, Player.GetState());
            long paused = Player.GetCurrentPosition();
            Find<PictureButton>(dialog, "pbMoviePlay").ForcePress(false);
            Ui.WaitFor(() => Find<PictureButton>(dialog, "pbMovieFastForwardScrub").Enabled);

            PictureButton forward = Find<PictureButton>(dialog, "pbMovieFastForwardScrub");
            int presses = 0;
            bool offUiThread = false;
            // While Ctrl+Right is held, Press must fire at least three times, always on the UI
            // thread. After release, playback must be Started at least half a second past the
            // paused position.
            forward.Press += (sender, e) => { presses++; offUiThread |= forward.InvokeRequired; };
            Key(Keys.Right);
            Ui.WaitFor(() => presses >= 3);
            Key(Keys.Right, true);
            Assert.False(offUiThread);
            Ui.WaitFor(() => Player.GetState() == MFMoviePlayer.PlayerState.Started && Player.GetCurrentPosition() >= paused + 5000000);
            // The time label must show a moment from 1 to 9 seconds, not 0.
            Ui.WaitFor(() => time.Text.StartsWith("00:00:0") && !time.Text.StartsWith("00:00:00"));
        }

        [Fact]
        public void LogWithoutMetadataOrEndingBlankShowsTheErrorMessage()
        {
            // One log lacks its metadata row and one ends in a blank line; newest first, they are
            // indexes 0 and 1.
            Recording("20240105120000", true, false);
            Recording("20240106120000", true, true);
            File.AppendAllText(Path.Combine(dir, "tmp_movie", "20240106120000_log.dat"), Environment.NewLine);
            Ui.WaitFor(() => Listed().Length == 4);
            foreach (int index in new[] { 0, 1 })
            {
                MovieList.SelectedIndex = index;
                MovieList.ContextMenuStrip.Items["tsmiPlay"].PerformClick();
            }
            // Each open attempt must show one message with the same caption and leave the player
            // Ready; a good recording still opens afterwards.
            Assert.Equal(new[] { "確認", "確認" }, messages);
            Assert.Equal(MFMoviePlayer.PlayerState.Ready, Player.GetState());
            Open("20240101120000");
        }

        [Fact]
        public void LogFollowsPlaybackAndDoubleClickMovesTheVideo()
        {
            Open("20240101120000");
            // Six rows: the metadata row is not listed.
            Assert.Equal(6, Log.VirtualListSize);

            Log.SelectedIndices.Clear();
            Log.SelectedIndices.Add(3);
            // Double-clicking row 3, at 5 s, seeks there and plays on. The selection stays on 3,
            // then moves to row 4 within three seconds, once playback passes 6.5 s.
            Call(dialog, "lvLog_DoubleClick", Log, EventArgs.Empty);
            Ui.WaitFor(() => Player.GetState() == MFMoviePlayer.PlayerState.Started && Player.GetCurrentPosition() >= 50000000);
            Ui.Pump(200);
            Assert.Equal(3, Log.SelectedIndices[0]);
            Ui.WaitFor(() => Log.SelectedIndices[0] == 4, 3000);
        }

        [Fact]
        public void FiltersAndSearches()
        {
            Open("20240101120000");
            // The text filter ignores case: ALICE matches two rows, the one from Alice and Alice
            // attacks.
            Find<TextBox>(dialog, "tbFilter").Text = "ALICE";
            Assert.Equal(2, Log.VirtualListSize);
            Find<TextBox>(dialog, "tbFilter").Text = "";
            Assert.Equal(6, Log.VirtualListSize);

            ComboBox type = Find<ComboBox>(dialog, "cbLogType");
            // Each type choice narrows the list. After choice 3, both the config in memory and the
            // saved data/config.xml must lack chatParty, the one type AnswerDialogs leaves
            // unchecked in LogFilterDialog.
            type.SelectedIndex = 1;
            Assert.Equal(1, Log.VirtualListSize);
            type.SelectedIndex = 2;
            Assert.Equal(1, Log.VirtualListSize);
            type.SelectedIndex = 3;
            Assert.Equal(4, Log.VirtualListSize);
            Assert.DoesNotContain("chatParty", mainForm.Config.LogTypeFilter);
            Assert.DoesNotContain("chatParty", File.ReadAllText("data/config.xml"));
            type.SelectedIndex = 0;

            Log.SelectedIndices.Clear();
            Log.SelectedIndices.Add(0);
            // Typing alice with row 0 selected selects row 2. Next finds no later match and stays
            // on 2, and Prev goes back to 0.
            Find<TextBox>(dialog, "tbSearch").Text = "alice";
            Assert.Equal(2, Log.SelectedIndices[0]);
            Ui.WaitFor(() => Find<Button>(dialog, "btnSearchPrev").Enabled);
            Find<Button>(dialog, "btnSearchNext").PerformClick();
            Assert.Equal(2, Log.SelectedIndices[0]);
            Find<Button>(dialog, "btnSearchPrev").PerformClick();
            Assert.Equal(0, Log.SelectedIndices[0]);
        }
    }
}
