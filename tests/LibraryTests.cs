/*
 * Tests XML configuration save and load, colour conversions between Color, HSV, CMYK and HLS,
 * Validator's checks on strings and numbers, the native layout of a few Win32 structs, and the
 * ExListView and ExTreeListView controls. The view tests put real controls on a Form and use small
 * subclasses to reach protected handlers, so the controls' own mouse, message and double-click
 * code runs. Test parallelization is turned off for the whole assembly, so these forms and
 * temporary files are never in use by two tests at once.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Calvivel.Lib.Configure;
using Calvivel.Lib.ExColor;
using Calvivel.Lib.Validator;
using Calvivel.Lib.Win32;
using Calvivel.View.ExListView;
using Calvivel.View.ExTreeListView;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Smallest configuration for the tests: one saved property, whose SetDefault value is what a
    /// failed load must come back with.
    /// </summary>
    public class SampleConfigure : AbstractConfigure
    {
        public string Name { get; set; }

        public override void SetDefault()
        {
            Name = "default";
        }
    }

    public class ConfigureTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own file in the temp
        /// folder.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "calvivel_" + Guid.NewGuid() + ".xml");

        [Fact]
        public void SavesToFilePathAndLoadsBack()
        {
            SampleConfigure config = new SampleConfigure() { FilePath = path, Name = "changed" };
            // The load below must restore both the property and the path the file was read from.
            config.SaveXMLConfigure();

            SampleConfigure loaded = AbstractConfigure.LoadXMLConfigure<SampleConfigure>(path);
            Assert.Equal("changed", loaded.Name);
            Assert.Equal(path, loaded.FilePath);
        }

        /// <summary>
        /// null leaves the file absent; the other case is XML cut off inside an element, which
        /// cannot be parsed.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("<SampleConfigure><Name>")]
        public void MissingOrBrokenFileGivesDefaultsAndWritesThem(string content)
        {
            if (content != null)
            {
                File.WriteAllText(path, content);
            }

            Assert.Equal("default", AbstractConfigure.LoadXMLConfigure<SampleConfigure>(path).Name);
            // In either case the load returns SetDefault's values and also writes them to the
            // file.
            Assert.Contains("<Name>default</Name>", File.ReadAllText(path));
        }
    }

    public class ColorTests
    {
        [Fact]
        public void ConvertsToAndFromColorAndEachOther()
        {
            // For (102, 153, 204), max is 204 and min is 102. So V = 204/255 = 0.8, S = (204 −
            // 102)/204 = 0.5, and with blue largest H = (4 + (102 − 153)/102)/6 = 3.5/6 = 7/12.
            // Then K = 1 − 0.8 = 0.2, C = (1 − 0.4 − 0.2)/0.8 = 0.5, M = (1 − 0.6 − 0.2)/0.8 =
            // 0.25, and L = (0.8 + 0.4)/2 = 0.6.
            Color c = Color.FromArgb(255, 102, 153, 204);
            HSV hsv = new HSV(c);
            Assert.Equal(7f / 12, hsv.H, 3);
            Assert.Equal(0.5f, hsv.S, 3);
            Assert.Equal(0.8f, hsv.V, 3);
            CMYK cmyk = new CMYK(c);
            Assert.Equal(0.5f, cmyk.C, 3);
            Assert.Equal(0.25f, cmyk.M, 3);
            Assert.Equal(0.2f, cmyk.K, 3);
            HLS hls = new HLS(c);
            Assert.Equal(0.6f, hls.L, 3);

            // Round trips, direct and chained through the other spaces, must come back within one
            // step per byte channel.
            AssertNear(c, hsv.ToRGB());
            AssertNear(c, cmyk.ToRGB());
            AssertNear(c, hls.ToRGB());
            AssertNear(c, hsv.ToCMYK().ToHLS().ToRGB());
            AssertNear(c, new HSV(new HLS(new CMYK(hsv))).ToRGB());
        }

        [Fact]
        public void HueSectorsGiveThePrimariesAndTheColoursBetween()
        {
            Color[] expected = { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.Red };
            // H = i/6 walks the six sectors; i = 6 gives H = 1, which must wrap round to red like
            // H = 0.
            for (int i = 0; i <= 6; i++)
            {
                AssertNear(expected[i], new HSV { A = 1, H = i / 6f, S = 1, V = 1 }.ToRGB());
                AssertNear(expected[i], new HLS { A = 1, H = i / 6f, L = 0.5f, S = 1 }.ToRGB());
            }
            // H = 0.25 lies half way between yellow at 1/6 and green at 2/6, so red falls to 255 ×
            // 0.5 = 127.5. With S = 0 any hue is grey, and L = 0.5 gives 127.5 again.
            AssertNear(Color.FromArgb(127, 255, 0), new HSV { A = 1, H = 0.25f, S = 1, V = 1 }.ToRGB());
            AssertNear(Color.FromArgb(127, 127, 127), new HLS { A = 1, H = 0.7f, L = 0.5f, S = 0 }.ToRGB());
            AssertNear(Color.Black, new CMYK { A = 1, C = 1, M = 1, Y = 1, K = 1 }.ToRGB());
        }

        [Fact]
        public void ComponentsOutsideZeroToOneAreRefused()
        {
            // A hue just over 1, a key just below 0 and an alpha of 2 each throw ArgumentException
            // from the setter.
            Assert.Throws<ArgumentException>(() => new HSV { H = 1.01f });
            Assert.Throws<ArgumentException>(() => new CMYK { K = -0.01f });
            Assert.Throws<ArgumentException>(() => new HLS { A = 2f });
        }

        [Fact]
        public void EmptyEqualsAndToString()
        {
            // Empty maps to Color.Empty and stays empty through conversion. Equals is checked from
            // both sides, so an empty value never equals black whichever side it is on.
            Assert.Equal(Color.Empty, HSV.Empty.ToRGB());
            Assert.True(CMYK.Empty.ToHSV().IsEmpty);
            Assert.True(HLS.Empty.Equals(HLS.Empty));
            Assert.False(new HLS(Color.Black).Equals(HLS.Empty));
            Assert.False(HLS.Empty.Equals(new HLS(Color.Black)));
            Assert.True(new HSV(Color.Red).Equals(new HSV(255, 0, 0)));
            Assert.False(new HSV(Color.Red).Equals(new HSV(Color.Blue)));
            // Cyan has hue 0.5, also shown as 180 degrees in brackets, and alpha, saturation and
            // value are 1. The expected text uses the same format call, so the decimal separator
            // follows the current culture on both sides.
            Assert.Equal(string.Format("[A={0:F2}, H={1:F2}({2:F2}), S={0:F2}, V={0:F2}]", 1f, 0.5f, 180f), new HSV(Color.Cyan).ToString());
        }

        /// <summary>
        /// Alpha is not compared, and each of R, G and B may differ by one.
        /// </summary>
        private static void AssertNear(Color expected, Color actual)
        {
            Assert.InRange(actual.R, expected.R - 1, expected.R + 1);
            Assert.InRange(actual.G, expected.G - 1, expected.G + 1);
            Assert.InRange(actual.B, expected.B - 1, expected.B + 1);
        }
    }

    public class ValidatorTests
    {
        [Fact]
        public void EmptyNumberAndInteger()
        {
            // Only null and the empty string are empty; a space is content.
            Assert.True(Validator.IsEmpty(null));
            Assert.True(Validator.IsEmpty(""));
            Assert.False(Validator.IsEmpty(" "));
            // Signed decimal notation passes, while exponent form and the empty string fail.
            Assert.True(Validator.IsNumber("-12.5"));
            Assert.False(Validator.IsNumber("1e3"));
            Assert.False(Validator.IsNumber(""));
            // Surrounding spaces are allowed. 9223372036854775808 is 2^63, one past long.MaxValue,
            // so it must fail rather than overflow.
            Assert.True(Validator.IsInteger(" -42 "));
            Assert.False(Validator.IsInteger("1.5"));
            Assert.False(Validator.IsInteger("9223372036854775808"));
            Assert.False(Validator.IsInteger(null));
        }

        [Fact]
        public void AlphaAlphaNumAndSymbols()
        {
            // Letters of either case by default; LOWER and UPPER narrow the case, and an empty
            // string never passes.
            Assert.True(Validator.IsAlpha("abcXYZ"));
            Assert.False(Validator.IsAlpha("abc1"));
            Assert.False(Validator.IsAlpha(""));
            Assert.True(Validator.IsAlpha("abc", Validator.AlphaType.LOWER));
            Assert.False(Validator.IsAlpha("aBc", Validator.AlphaType.LOWER));
            Assert.True(Validator.IsAlpha("ABC", Validator.AlphaType.UPPER));
            Assert.True(Validator.IsAlphaNum("a1B2"));
            Assert.False(Validator.IsAlphaNum("A1b", Validator.AlphaType.UPPER));
            // The symbol set is a string. The -, ] and ^ characters, special inside a regex
            // character class, must still count as plain allowed characters, and a symbol outside
            // the set fails.
            Assert.True(Validator.IsAlphaNumSymbol("a-b]c^", "-]^"));
            Assert.False(Validator.IsAlphaNumSymbol("a-b", "_"));
            Assert.True(Validator.IsAlphaNumSymbol("a-b_c", "-_"));
            // Without a set, ? is accepted; an empty set allows no symbols.
            Assert.True(Validator.IsAlphaNumSymbol("ab?"));
            Assert.False(Validator.IsAlphaNumSymbol("ab?", ""));
        }

        [Fact]
        public void RangesIncludeBothEnds()
        {
            // Both bounds are inclusive for every numeric overload, NaN is never in range, and a
            // minimum above the maximum accepts nothing.
            Assert.True(Validator.IsInRange(5m, 5m, 10m));
            Assert.False(Validator.IsInRange(10.5, 5.0, 10.0));
            Assert.False(Validator.IsInRange(double.NaN, 0.0, 1.0));
            Assert.True(Validator.IsInRange(1f, 0f, 1f));
            Assert.True(Validator.IsInRange(10L, 5L, 10L));
            Assert.False(Validator.IsInRange(7, 10, 5));
            Assert.True(Validator.IsInRange((short)-1, (short)-1, (short)0));
            // The string overload checks length, with null counted as 0; abcd has length 4,
            // outside 1..3.
            Assert.True(Validator.IsInRange((string)null, 0, 0));
            Assert.False(Validator.IsInRange("abcd", 1, 3));
        }

        [Fact]
        public void IsInRangeByteCountsShiftJisBytes()
        {
            // Lengths are counted in Shift JIS bytes: A takes 1 and あ takes 2, so Aあ is 3 and ああ
            // is 4, over the limit.
            Assert.True(Validator.IsInRangeByte("Aあ", 3, 3));
            Assert.False(Validator.IsInRangeByte("ああ", 0, 3));
            Assert.True(Validator.IsInRangeByte(null, 0, 0));
        }

        [Fact]
        public void MailUrlAndRegex()
        {
            // Dots and a plus sign before @ are accepted and the domain needs no dot, but a second
            // @ fails.
            Assert.True(Validator.IsValidMailAddress("a.b+c@example.com"));
            Assert.True(Validator.IsValidMailAddress("a@b"));
            Assert.False(Validator.IsValidMailAddress("a@b@c"));
            Assert.False(Validator.IsValidMailAddress(""));
            // Only http and https pass, and a host without a dot is refused. Spaces, quotes or
            // angle brackets anywhere fail the whole URL.
            Assert.True(Validator.IsValidURL("https://example.com/a?b=c"));
            Assert.False(Validator.IsValidURL("ftp://example.com"));
            Assert.False(Validator.IsValidURL("http://localhost"));
            Assert.False(Validator.IsValidURL("https://example.com/a b\"<x>"));
            // A pattern that does not compile gives false instead of throwing, and so does null
            // input.
            Assert.True(Validator.IsValidByRegex("abc123", "^[a-z]+[0-9]+$"));
            Assert.False(Validator.IsValidByRegex("abc", "("));
            Assert.False(Validator.IsValidByRegex(null, "a"));
        }
    }

    public class Win32StructTests
    {
        [Fact]
        public void StructsHaveTheNativeLayout()
        {
            // ACE_HEADER is two bytes plus a 16-bit size, 4 bytes in all, so Mask in
            // ACCESS_ALLOWED_ACE follows at 4. BLENDFUNCTION is four single bytes, which puts
            // SourceConstantAlpha at 2 and AlphaFormat at 3.
            Assert.Equal(4, Marshal.SizeOf(typeof(ACE_HEADER)));
            Assert.Equal(4, (int)Marshal.OffsetOf(typeof(ACCESS_ALLOWED_ACE), "Mask"));
            Assert.Equal(2, (int)Marshal.OffsetOf(typeof(BLENDFUNCTION), "SourceConstantAlpha"));
            Assert.Equal(3, (int)Marshal.OffsetOf(typeof(BLENDFUNCTION), "AlphaFormat"));
        }
    }

    public class ExListViewTests : IDisposable
    {
        /// <summary>Gives the test the panel's own mouse handling.</summary>
        class TestPanel : FixedHeaderPanel
        {
            /// <summary>
            /// Calls the protected handlers directly with a left-button event at x = 20, so no real
            /// mouse or focus is needed.
            /// </summary>
            public void Mouse(string what, int y)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 20, y, 0);
                if (what == "down") OnMouseDown(e);
                else if (what == "up") OnMouseUp(e);
                else OnMouseMove(e);
            }

            /// <summary>
            /// A wrong name gives null from GetField and then a NullReferenceException here.
            /// </summary>
            public T Field<T>(string name)
            {
                return (T)typeof(FixedHeaderPanel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            }
        }

        /// <summary>Hands the list a message as the native list view would.</summary>
        class TestList : ExListView
        {
            public void Deliver(int msg, IntPtr lParam)
            {
                // Reading Handle makes sure the native control exists before WndProc sees the
                // message.
                Message m = Message.Create(Handle, msg, IntPtr.Zero, lParam);
                WndProc(ref m);
            }
        }

        private readonly Form form = new Form() { ClientSize = new Size(400, 300) };
        private readonly TestList list = new TestList() { Location = new Point(10, 10), Size = new Size(300, 250) };
        private readonly TestPanel panel = new TestPanel();

        /// <summary>
        /// Six 100-pixel columns and 40 rows overflow the 300 by 250 list. Panel and list are
        /// linked to each other before the header is set up and the form shown.
        /// </summary>
        public ExListViewTests()
        {
            for (int c = 0; c < 6; c++)
            {
                list.Columns.Add("Column " + c, 100);
            }
            for (int r = 0; r < 40; r++)
            {
                list.Items.Add(new ListViewItem(new[] { "Row " + r, "a", "b", "c", "d", "e" }));
            }
            panel.ParentView = list;
            list.SyncNamePanel = panel;
            form.Controls.Add(list);
            form.Controls.Add(panel);
            list.InitHeader();
            form.Show();
            Ui.Pump(300);
        }

        public void Dispose()
        {
            // xUnit calls this after each test, and disposing the form disposes the list and panel
            // on it too.
            form.Dispose();
        }

        [Fact]
        public void FixedPanelShowsTheFirstColumnOverTheListAndClicksSelectRows()
        {
            Assert.True(panel.Visible);
            // The panel sits one pixel inside the list's corner at (10, 10) and holds every row's
            // first column.
            Assert.Equal(new Point(11, 11), panel.Location);
            Assert.Equal(40, panel.Items.Count);
            Assert.Equal("Row 3", panel.Items[3].Text);

            // At y = 5, inside the header, the state goes to 1 on hover, 2 while pressed and back
            // to 0 on release.
            panel.Mouse("move", 5);
            int headerHeight = panel.Field<int>("headerHeight");
            Assert.InRange(headerHeight, 10, 40);
            Assert.Equal(1, panel.Field<int>("headerState"));
            panel.Mouse("down", 5);
            Assert.Equal(2, panel.Field<int>("headerState"));
            panel.Mouse("up", 5);
            Assert.Equal(0, panel.Field<int>("headerState"));

            // Taking rows as 13 pixels high, starting 3 pixels under the header, this y lands 5
            // pixels into row 2, and the press selects only that row.
            panel.Mouse("down", headerHeight + 3 + 13 * 2 + 5);
            Assert.Equal(new[] { 2 }, Selected());
        }

        [Fact]
        public void ShiftSelectsARangeAndCtrlToggles()
        {
            // The shift range covers 2 to 5 and replaces the earlier selection of row 1. Each Alt
            // call then toggles one row: 3 goes out and 7 comes in.
            list.SelectItems(1);
            list.SelectItemsWithShiftKey(5, 2);
            Assert.Equal(new[] { 2, 3, 4, 5 }, Selected());
            list.SelectItemsWithAltKey(3);
            list.SelectItemsWithAltKey(7);
            Assert.Equal(new[] { 2, 4, 5, 7 }, Selected());
        }

        [Fact]
        public void InsertedRowTakesItsPlaceInThePanel()
        {
            // The item is marshalled to unmanaged memory for lParam. Afterwards the panel holds 41
            // rows, with New at 1 and the old row 1 at 2.
            ExListView.LVITEM item = new ExListView.LVITEM() { iItem = 1, pszText = Marshal.StringToHGlobalUni("New") };
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(item));
            Marshal.StructureToPtr(item, lParam, false);
            list.Deliver(0x104D, lParam);
            Assert.Equal(41, panel.Items.Count);
            Assert.Equal("New", panel.Items[1].Text);
            Assert.Equal("Row 1", panel.Items[2].Text);
            Marshal.FreeHGlobal(item.pszText);
            Marshal.FreeHGlobal(lParam);
        }

        [Fact]
        public void PanelFollowsTheFirstColumnAndStopsAboveTheScrollBar()
        {
            // Width follows the first column plus one pixel, 150 + 1 = 151; height stops 3 pixels
            // above the horizontal scroll bar.
            list.Columns[0].Width = 150;
            Ui.Pump(100);
            Assert.Equal(151, panel.Width);
            Assert.Equal(list.Height - SystemInformation.HorizontalScrollBarHeight - 3, panel.Height);
        }

        [Fact]
        public void HiddenColumnsComeBackWithTheirWidth()
        {
            // Column 0 stays at 100 and the missing index 9 throws nothing. Hiding column 2 a
            // second time keeps its saved 80, so showing it brings back 80, while never-hidden
            // column 3 keeps 100.
            list.Columns[2].Width = 80;
            list.HideColumns(new[] { 0, 2, 9 });
            Assert.Equal(100, list.Columns[0].Width);
            Assert.Equal(0, list.Columns[2].Width);
            list.HideColumns(new[] { 2 });
            list.ShowColumns(new[] { 2, 3 });
            Assert.Equal(80, list.Columns[2].Width);
            Assert.Equal(100, list.Columns[3].Width);
        }

        private int[] Selected()
        {
            // Sorted, so the compare does not depend on the order SelectedIndices reports.
            int[] result = new int[list.SelectedIndices.Count];
            list.SelectedIndices.CopyTo(result, 0);
            Array.Sort(result);
            return result;
        }
    }

    public class ExTreeListViewTests
    {
        class TestTree : ExTreeListView
        {
            public void DoubleClickSelected()
            {
                OnDoubleClick(EventArgs.Empty);
            }
        }

        [Fact]
        public void ExpandAndCollapseKeepTheTreeOrder()
        {
            Form form = new Form();
            TestTree tree = new TestTree() { TreeIndent = ExTreeListView.Indent.Icon, Dock = DockStyle.Fill };
            form.Controls.Add(tree);
            tree.Columns.Add("Name", 100);
            // Each item gets its parent and is also added to the parent's Children. Only the
            // top-level A and B go into Items; children enter it when expanded.
            ExTreeListViewItem a = new ExTreeListViewItem(tree, null) { Text = "A" };
            ExTreeListViewItem a0 = new ExTreeListViewItem(tree, a) { Text = "A.0" };
            ExTreeListViewItem a00 = new ExTreeListViewItem(tree, a0) { Text = "A.0.0" };
            ExTreeListViewItem a1 = new ExTreeListViewItem(tree, a) { Text = "A.1" };
            a.Children.Add(a0);
            a.Children.Add(a1);
            a0.Children.Add(a00);
            tree.Items.Add(a);
            tree.Items.Add(new ExTreeListViewItem(tree, null) { Text = "B" });

            a.Expand();
            Assert.Equal("A,A.0,A.1,B", Texts(tree));
            // Expanding A.0 inserts A.0.0 right after it, ahead of A.1.
            a0.Expand();
            Assert.Equal("A,A.0,A.0.0,A.1,B", Texts(tree));
            // Levels count from 0 at the top, so a grandchild is at 2.
            Assert.Equal(2, a00.GetLevel());
            // Collapsing A removes every descendant row. Expanding A again restores A.0's own
            // expanded state, so A.0.0 returns too.
            a.Collapse();
            Assert.Equal("A,B", Texts(tree));
            a.Expand();
            Assert.Equal("A,A.0,A.0.0,A.1,B", Texts(tree));

            form.Show();
            a0.Selected = true;
            // Each double click toggles the selected A.0: first collapsed, then expanded again.
            tree.DoubleClickSelected();
            Assert.Equal("A,A.0,A.1,B", Texts(tree));
            tree.DoubleClickSelected();
            Assert.Equal("A,A.0,A.0.0,A.1,B", Texts(tree));
            form.Dispose();
        }

        /// <summary>
        /// Joins the row texts with commas so the whole visible order is checked in one compare.
        /// </summary>
        private static string Texts(ListView view)
        {
            string[] texts = new string[view.Items.Count];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = view.Items[i].Text;
            }
            return string.Join(",", texts);
        }
    }
}
