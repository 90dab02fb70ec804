/*
 * Tests for the reader's main window, its process selection dialog, the memory monitor base, the
 * list view comparer and the regex check. Each UI test class derives from InFreshFolder, so every
 * test starts with an empty temporary folder as the working directory and gets the old one back on
 * Dispose. Window tests show a form, run its messages through Ui.Pump and then read its controls
 * or the files it wrote. The monitor test shares the static MemoryMonitor.Instance status with the
 * program, so it sets that status itself before and after use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FF14TextReader;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs each test in a fresh folder, as the program is started from the folder it keeps its
    /// data in.
    /// </summary>
    public abstract class InFreshFolder : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's folder apart, because xUnit builds a new class
        /// instance for every test.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "reader_" + Guid.NewGuid().ToString("N"));
        private readonly string previous = Environment.CurrentDirectory;

        protected InFreshFolder()
        {
            Directory.CreateDirectory(dir);
            // The working directory is process wide, so relative paths such as "data/config.xml"
            // in the tests resolve inside this folder.
            Environment.CurrentDirectory = dir;
        }

        public virtual void Dispose()
        {
            Environment.CurrentDirectory = previous;
        }

        protected static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);
        }

        protected static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        protected static T Find<T>(Control root, string name) where T : Control
        {
            // Searches nested controls too and takes the first match; a missing name throws on the
            // index.
            return (T)root.Controls.Find(name, true)[0];
        }
    }

    public class MainFormTests : InFreshFolder
    {
        [Fact]
        public void StartWritesDefaultSettingsAndClosingSavesChanges()
        {
            MainForm form = new MainForm();
            // Building the form alone, without showing it, is enough for these files and folders
            // to appear in the fresh folder.
            Assert.True(File.Exists("data/config.xml"));
            Assert.True(Directory.Exists("tmp_movie") && Directory.Exists("store_movie"));
            // 460 is the default value this test expects for a new settings file.
            Assert.Equal(460, form.Config.SplitterMoviePlayerMovieLog);

            form.Show();
            // Runs the window messages before the change, so the form is fully shown when Close
            // runs.
            Ui.Pump(100);
            form.Config.MovieFPS = 3;
            form.Close();

            Configure loaded = Calvivel.Lib.Configure.AbstractConfigure.LoadXMLConfigure<Configure>("data/config.xml");
            Assert.Equal(3, loaded.MovieFPS);
            // Four comma separated parts show that closing wrote the window rectangle back.
            Assert.Equal(4, loaded.RectMainWindow.Split(',').Length);
        }

        [Fact]
        public void PerformExceptionWritesTheCrashLog()
        {
            Exception error;
            try
            {
                // Throwing and catching gives the exception a stack trace, which must contain this
                // test's name for the check at the end.
                throw new InvalidOperationException("boom");
            }
            catch (Exception e)
            {
                error = e;
            }
            // Program is found by name and its static method is invoked with a null target.
            typeof(MainForm).Assembly.GetType("FF14TextReader.Program").GetMethod("PerformException").Invoke(null, new object[] { error });

            // Single requires exactly one crash log, which holds in a folder made just for this
            // test.
            string text = File.ReadAllText(Directory.GetFiles(dir, "exception_*.txt").Single());
            Assert.Contains("Message: boom", text);
            Assert.Contains("PerformExceptionWritesTheCrashLog", text);
        }
    }

    public class PIDSelectDialogTests : InFreshFolder
    {
        private readonly Process game;

        public PIDSelectDialogTests()
        {
            // A copy of sleep named "ffxiv" gives the dialog a real process with the expected
            // name, alive for 60 seconds.
            File.Copy("/bin/sleep", Path.Combine(dir, "ffxiv"));
            Process.Start("chmod", "+x " + Path.Combine(dir, "ffxiv")).WaitForExit();
            game = Process.Start(Path.Combine(dir, "ffxiv"), "60");
        }

        public override void Dispose()
        {
            // Kills the process so it does not outlive the test.
            game.Kill();
            base.Dispose();
        }

        [Fact]
        public void ListsTheGameAfterTheAutomaticEntryAndChecksATypedPID()
        {
            PIDSelectDialog dialog = new PIDSelectDialog() { PID = game.Id };
            dialog.Show();
            Ui.Pump(100);
            ComboBox cbPID = Find<ComboBox>(dialog, "cbPID");
            Assert.Equal("自動選択", cbPID.Items[0].ToString());
            Assert.Equal("#" + game.Id + " (ffxiv)", cbPID.SelectedItem.ToString());

            // Clearing the selection makes the typed text the value that OK reads.
            cbPID.SelectedIndex = -1;
            cbPID.Text = "1234";
            Find<Button>(dialog, "btnOK").PerformClick();
            Assert.Equal(1234, dialog.PID);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            dialog.Dispose();
        }
    }

    public class MonitorAndHelperTests
    {
        class CountingMonitor : AbstractMonitorBase
        {
            public int Count;
            public bool EndsInPass;

            protected override void AnalyzeMemory()
            {
                Count++;
                if (EndsInPass)
                {
                    EndMonitor();
                }
            }
        }

        [Fact]
        public void MonitorAnalyzesOnlyWhileMonitoring()
        {
            CountingMonitor monitor = new CountingMonitor();
            // The status is static and shared, so it is set explicitly before the first pass.
            MemoryMonitor.Instance.Status = MemoryMonitor.MonitoringStatus.STOP;
            monitor.Initialize();
            Thread.Sleep(350);
            // While the status is STOP, no analysis pass runs.
            Assert.Equal(0, monitor.Count);
            MemoryMonitor.Instance.Status = MemoryMonitor.MonitoringStatus.MONITORING;
            Thread.Sleep(350);
            monitor.EndMonitor();
            // A range rather than an exact count allows for timing jitter over the sleep.
            Assert.InRange(monitor.Count, 1, 5);

            CountingMonitor ending = new CountingMonitor() { EndsInPass = true };
            ending.Initialize();
            Thread.Sleep(350);
            MemoryMonitor.Instance.Status = MemoryMonitor.MonitoringStatus.STOP;
            // Status is still MONITORING here, yet the count stays at 1 because EndMonitor inside
            // the first pass stops later passes; the status is reset to STOP just before.
            Assert.Equal(1, ending.Count);
        }

        [Fact]
        public void ComparerSortsNumberColumnsAsNumbers()
        {
            ListViewItem[] items = { new ListViewItem(new[] { "b", "10" }), new ListViewItem(new[] { "a", "9" }), new ListViewItem(new[] { "c", "x" }) };
            ExGenericListViewComparer comparer = new ExGenericListViewComparer() { Index = 1 };
            // The duplicate index is passed on purpose, and column 1 is still treated as numeric.
            comparer.SetNumberColumnIndexes(new[] { 1, 1 });
            // Numerically 9 comes before 10, though as text "9" sorts after "10".
            Assert.True(comparer.Compare(items[1], items[0]) < 0);
            // A non-number "x" sorts after the number 10.
            Assert.True(comparer.Compare(items[0], items[2]) < 0);
            comparer.IsDesc = false;
            // IsDesc = false reverses the default order seen above.
            Assert.True(comparer.Compare(items[1], items[0]) > 0);
            comparer.Index = 0;
            Assert.True(comparer.Compare(items[1], items[0]) > 0);
            comparer.SetNumberColumnIndexes(new int[0]);
            comparer.Index = 1;
            comparer.IsDesc = true;
            // With no number columns, "9" against "10" compares as text and gives a positive
            // result.
            Assert.True(comparer.Compare(items[1], items[0]) > 0);
        }

        [Fact]
        public void IsValidRegex()
        {
            Assert.True(SharedRegEx.IsValidRegex("^a+$"));
            Assert.False(SharedRegEx.IsValidRegex("(a"));
            // A string holding only a space counts as invalid, as does null.
            Assert.False(SharedRegEx.IsValidRegex(" "));
            Assert.False(SharedRegEx.IsValidRegex(null));
        }
    }
}
