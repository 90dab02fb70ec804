/*
 * Draws a narrow panel that repeats the first column of a parent ExListView: a header cell showing
 * the column 0 title and, below it, one row per list item starting at topIndex. SyncData copies
 * the parent's items into FixedHeaderItem snapshots, and OnPaint paints them double-buffered, in
 * themed or classic style depending on visual styles and the detected OS. The mouse handlers use
 * CheckMousePointerArea to map a point to the header, a row or nothing. They drive the header's
 * normal, hover and pressed look and pass row clicks to the parent's selection methods. Nothing is
 * drawn or hit-tested until ParentView is set, because the header height is read from the parent's
 * header control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Collections.Generic;

namespace Calvivel.View.ExListView
{
    // 固定ヘッダパネル
    public class FixedHeaderPanel : Panel
    {
        private const string TMP_HEADER_TEXT = "固定ヘッダ";
        /// <summary>
        /// Row height in pixels used when itemHeight is first computed: 13 by default, raised to 16
        /// on Vista in the constructor.
        /// </summary>
        private int TMP_ITEM_HEIGHT = 13;

        private ExListView parentView = null;

        /// <summary>
        /// Cached header and row heights; -1 means not yet measured, and each drawing or hit-test
        /// path computes them on first use and keeps the result for later calls.
        /// </summary>
        private int headerHeight = -1;
        private int itemHeight = -1;

        /// <summary>
        /// Index of the item shown in the first row; -1 means no row is drawn with data and no row
        /// can be hit.
        /// </summary>
        private int topIndex = -1;
        /// <summary>
        /// Current look of the header cell (normal, hover or pressed), changed by the mouse
        /// handlers and read when painting the header.
        /// </summary>
        private int headerState = Consts.HEADER_STATE_NORMAL;
        /// <summary>
        /// Anchor row for Shift range selection; it is updated only when a click without Shift
        /// selects, and reset to 0 when TopIndex becomes -1.
        /// </summary>
        private int prevIndex = 0;

        /// <summary>
        /// Snapshot of the parent's items in the same order, so a row index here is also an index
        /// into parentView.Items.
        /// </summary>
        private List<FixedHeaderItem> items = new List<FixedHeaderItem>();

        /// <summary>
        /// Detected OS, used to choose row heights and pixel offsets for drawing.
        /// </summary>
        private int osId = Consts.OS_WINXP;

        public FixedHeaderPanel()
        {
            VisibleChanged += new EventHandler(VisibleChangedEvent);
            EnabledChanged += new EventHandler(EnabledChangedEvent);
            MouseDown += new MouseEventHandler(MouseDownEvent);
            MouseUp += new MouseEventHandler(MouseUpEvent);
            MouseLeave += new EventHandler(MouseLeaveEvent);
            MouseEnter += new EventHandler(MouseEnterEvent);
            MouseMove += new MouseEventHandler(MouseMoveEvent);

            // The OS is detected once here; Vista then gets a taller default row.
            osId = Utility.GetOS();

            if (Consts.OS_WINVISTA == osId)
            {
                TMP_ITEM_HEIGHT = 16;
            }
        }

        #region "Public Property"

        public ExListView ParentView
        {
            get { return parentView; }
            set { parentView = value; }
        }

        #endregion

        #region "Mouse Event Handler"

        /// <summary>
        /// A press on the header only shows the pressed state, which stays because handled remains
        /// false. A press on a row changes the selection through the parent, depending on the
        /// button and modifier keys. Any other press (-2) does not change the selection. After a
        /// row press or a -2 press, any hover or pressed header state is cleared.
        /// </summary>
        private void MouseDownEvent(object sender, MouseEventArgs e)
        {
            int index = CheckMousePointerArea(e.Location);

            bool handled = false;

            if (-1 == index)
            {
                headerState = Consts.HEADER_STATE_PRESSED;
                Refresh();
            }
            else if (-2 != index)
            {
                bool selected = false;
                if (MouseButtons.Left == e.Button)
                {
                    // 選択
                    selected = true;
                    // Shift extends the selection from the anchor prevIndex to the clicked row,
                    // Ctrl calls SelectItemsWithAltKey for that one row, and a plain click calls
                    // SelectItems with it.
                    if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        parentView.SelectItemsWithShiftKey(prevIndex, index);
                    }
                    else if ((ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        parentView.SelectItemsWithAltKey(index);
                    }
                    else
                    {
                        parentView.SelectItems(index);
                    }
                }
                else if (MouseButtons.Right == e.Button)
                {
                    // Right click with no modifiers changes the selection only if the row is not
                    // already selected, so right-clicking inside an existing multi-selection keeps
                    // it. The index is checked against the parent's live count because Items here
                    // is only the snapshot from the last SyncData.
                    if (((ModifierKeys & Keys.Shift) != Keys.Shift)
                        && ((ModifierKeys & Keys.Control) != Keys.Control))
                    {
                        // SHIFT/CTRLキーが押されず
                        if ((index < parentView.Items.Count) && ((! parentView.Items[index].Selected)))
                        {
                            // マウスカーソルが指すインデックスのアイテムを未選択
                            parentView.SelectItems(index);
                            selected = true;
                        }
                    }
                }

                if (selected)
                {
                    // Shift clicks keep the old anchor, so repeated Shift clicks all extend from
                    // the same row. Focus moves to the list view, which DoDrawData uses to choose
                    // the highlight color.
                    if ((ModifierKeys & Keys.Shift) != Keys.Shift)
                    {
                        prevIndex = index;
                    }
                    parentView.Focus();
                }

                handled = true;
            }
            else
            {
                handled = true;
            }

            if (handled)
            {
                if (Consts.HEADER_STATE_NORMAL != headerState)
                {
                    headerState = Consts.HEADER_STATE_NORMAL;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Releasing over the header returns a pressed header to normal; a release elsewhere leaves
        /// the state for MouseMove or MouseLeave to reset.
        /// </summary>
        private void MouseUpEvent(object sender, MouseEventArgs e)
        {
            int index = CheckMousePointerArea(e.Location);

            if (-1 == index)
            {
                if (Consts.HEADER_STATE_PRESSED == headerState)
                {
                    headerState = Consts.HEADER_STATE_NORMAL;
                    Refresh();
                }
            }
        }

        private void MouseLeaveEvent(object sender, EventArgs e)
        {
            if (Consts.HEADER_STATE_NORMAL != headerState)
            {
                headerState = Consts.HEADER_STATE_NORMAL;
                Refresh();
            }
        }

        private void MouseEnterEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hover is set only from the normal state, so moving within the header while pressed keeps
        /// the pressed look; moving off the header resets any state to normal.
        /// </summary>
        private void MouseMoveEvent(object sender, MouseEventArgs e)
        {
            int index = CheckMousePointerArea(e.Location);

            if (-1 == index)
            {
                // 固定ヘッダ
                if (Consts.HEADER_STATE_NORMAL == headerState)
                {
                    headerState = Consts.HEADER_STATE_HOVER;
                    Refresh();
                }
            }
            else
            {
                if (Consts.HEADER_STATE_NORMAL != headerState)
                {
                    headerState = Consts.HEADER_STATE_NORMAL;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Returns -1 for the header cell, a row index for a row holding an item, and -2 for
        /// anything else, including when the heights cannot be measured yet. Example: with
        /// headerHeight 20, itemHeight 16 and topIndex 5, a point at Y 60 lies 37 pixels below the
        /// row start at Y 23, so it falls in row 37 / 16 = 2, plus 5 = 7. That value is returned
        /// only if items.Count is above 7.
        /// </summary>
        private int CheckMousePointerArea(Point pt)
        {
            int result = -2;

            // ヘッダ高さ
            if (-1 == headerHeight)
            {
                headerHeight = GetHeaderHeight();
            }

            // 項目高さ
            if (-1 == itemHeight)
            {
                itemHeight = GetItemHeight();
            }

            if ((-1 == headerHeight)
                || (-1 == itemHeight))
            {
                return -2;
            }

            // The header hit area is inset two pixels from the left, top and right edges, so with
            // width 100 and headerHeight 20 it spans X 2 to 98 and Y 2 to 20.
            Rectangle rectHeader
                  = new Rectangle(0, 0,
                    Bounds.Width,
                    headerHeight);
            rectHeader.X += 2;
            rectHeader.Y += 2;
            rectHeader.Width -= 4;
            rectHeader.Height -= 2;

            // ヘッダ
            if ((rectHeader.X <= pt.X)
                && (rectHeader.Right >= pt.X)
                && (rectHeader.Y <= pt.Y)
                && (rectHeader.Bottom >= pt.Y))
            {
                // 固定ヘッダ
                result = -1;
            }

            if (-2 == result)
            {
                // Rows start three pixels below the header, and the row hit area runs from X 2 to
                // Bounds.Width - 1.
                Rectangle rect = new Rectangle(0, headerHeight + 3,
                                                 Bounds.Width,
                                                 Bounds.Height - (headerHeight + 3) - 1);
                rect.X += 2;
                rect.Width -= 3;

                if ((-1 != topIndex)
                    && (0 != items.Count)
                    && (pt.X >= rect.X)
                    && (pt.X <= rect.Right))
                {
                    int row = pt.Y - rect.Y;

                    // Points in the gap between the header and the first row give a negative
                    // offset and count as no row.
                    if (0 <= row)
                    {
                        int rowNo = row / itemHeight;
                        rowNo += topIndex;

                        if (rowNo < items.Count)
                        {
                            result = rowNo;
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #region "Event Handler"

        private void EnabledChangedEvent(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Each time the panel becomes visible, it copies the parent's items again, asks the parent
        /// to resize, and repaints; nothing happens while ParentView is null.
        /// </summary>
        private void VisibleChangedEvent(object sender, EventArgs e)
        {
            if (null != parentView)
            {
                if (Visible)
                {
                    SyncData();
                    parentView.DoResizeSyncNamePanel();
                }

                Refresh();
            }
        }

        #endregion

        #region "Public Function"

        public List<FixedHeaderItem> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Write-only; setting -1 also moves the Shift anchor back to the first row.
        /// </summary>
        public int TopIndex
        {
            set
            {
                topIndex = value;

                if (-1 == topIndex)
                {
                    prevIndex = 0;
                }
            }
        }

        #endregion

        #region "Private Function"

        /// <summary>
        /// Replaces the snapshot with one FixedHeaderItem per parent item, copying text, selection,
        /// back color and image index, then calls the parent's UpdateTopIndex. ParentView must be
        /// set before this is called.
        /// </summary>
        public void SyncData()
        {
            Items.Clear();
            foreach (ListViewItem org in parentView.Items)
            {
                FixedHeaderItem add = new FixedHeaderItem();
                add.Text = org.Text;
                add.Selected = org.Selected;
                add.BackgroundColor = org.BackColor;
                add.ImageIndex = org.ImageIndex;

                Items.Add(add);
            }

            parentView.UpdateTopIndex();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // 背景クリアによるチラつきを防ぐため背景は描画しない
        }
        /// <summary>
        /// Paints into an off-screen buffer the size of the panel and copies it to the screen in
        /// one Render call. Rows are drawn before the header, so the header is painted over the
        /// place where they meet, and a disabled panel is only filled. Any exception during drawing
        /// is caught and that paint is skipped, and the buffer is disposed in every case.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (null == parentView)
            {
                return;
            }

            // ヘッダ高さ
            if (-1 == headerHeight)
            {
                headerHeight = GetHeaderHeight();
            }

            // 項目高さ
            if (-1 == itemHeight)
            {
                itemHeight = GetItemHeight();
            }

            // If the parent's header height cannot be read, nothing is painted at all.
            if ((-1 == headerHeight)
                || (-1 == itemHeight))
            {
                return;
            }

            BufferedGraphics buf = null;
            try
            {
                BufferedGraphicsContext context = BufferedGraphicsManager.Current;
                buf = context.Allocate(e.Graphics, new Rectangle(0, 0, Bounds.Width, Bounds.Height));

                if (Enabled)
                {
                    DoDrawData(buf.Graphics);
                    DoDrawHeader(buf.Graphics);
                }
                else
                {
                    DoDrawDisabledHeaderAndData(buf.Graphics);
                }

                buf.Render();
            }
            catch (Exception)
            {
                //Do Nothing
                return;
            }
            finally
            {
                if (null != buf)
                {
                    try
                    {
                        buf.Dispose();
                    }
                    catch (Exception)
                    {
                        //Do Nothing
                    }
                }
            }
        }

        /// <summary>
        /// Both branches use the same cell: X and Y of 1, width Bounds.Width - 1 and height
        /// headerHeight. Only the drawing differs: themed when visual styles are supported and
        /// enabled, classic otherwise.
        /// </summary>
        private void DoDrawHeader(Graphics g)
        {
            if ((true == VisualStyleInformation.IsSupportedByOS)
                && (true == VisualStyleInformation.IsEnabledByUser))
            {
                Rectangle rectHeader = new Rectangle(1, 1, Bounds.Width - 2, Bounds.Height - 2);
                rectHeader.Height = headerHeight;
                rectHeader.Width++;

                DoDrawHeaderXPBackground(rectHeader, g);
                DoDrawHeaderXPText(rectHeader, g);
            }
            else
            {
                Rectangle rectHeader = new Rectangle(1, 1, Bounds.Width - 2, Bounds.Height - 2);
                rectHeader.Height = headerHeight;
                rectHeader.Width++;

                DoDrawHeaderNormalBackground(rectHeader, g);
                DoDrawHeaderNormalText(rectHeader, g);
            }
        }

        private void DoDrawHeaderXPBackground(Rectangle rectHeader, Graphics g)
        {
            VisualStyleElement element;
            // The header state picks the themed element: pressed, hot for hover, normal otherwise.
            if (Consts.HEADER_STATE_PRESSED == headerState)
            {
                element = VisualStyleElement.Header.Item.Pressed;
            }
            else if (Consts.HEADER_STATE_HOVER == headerState)
            {
                element = VisualStyleElement.Header.Item.Hot;
            }
            else
            {
                element = VisualStyleElement.Header.Item.Normal;
            }

            VisualStyleRenderer rendererHeader
                = new VisualStyleRenderer(element);

            rendererHeader.DrawBackground(g, rectHeader);

            // The rectangle is widened by one pixel to the left and top, and window-colored lines
            // are drawn along its top and left edges over the themed background.
            rectHeader.X--;
            rectHeader.Y--;
            rectHeader.Width++;
            g.DrawLine(SystemPens.Window, rectHeader.Left, rectHeader.Top, rectHeader.Right, rectHeader.Top);
            g.DrawLine(SystemPens.Window, rectHeader.Left, rectHeader.Top, rectHeader.Left, rectHeader.Bottom);
        }

        private void DoDrawHeaderNormalBackground(Rectangle rectHeader, Graphics g)
        {
            // In classic style a pressed header is drawn as a flat button, otherwise as a normal
            // one. On every OS except XP, a window-colored line is then drawn along the header's
            // bottom edge.
            if (Consts.HEADER_STATE_PRESSED == headerState)
            {
                ControlPaint.DrawButton(g, rectHeader, ButtonState.Flat);
            }
            else
            {
                ControlPaint.DrawButton(g, rectHeader, ButtonState.Normal);
            }

            if (Consts.OS_WINXP != osId)
            {
                g.DrawLine(SystemPens.Window, 1, rectHeader.Bottom, rectHeader.Right, rectHeader.Bottom);
            }
        }

        /// <summary>
        /// The header text is the parent's first column title, or the fixed placeholder when there
        /// is no parent, drawn bold, vertically centered and shortened with an ellipsis to fit. It
        /// starts 7 pixels in (3 on Win7, which also moves it down 1), and a pressed header moves
        /// it one pixel right and down.
        /// </summary>
        private void DoDrawHeaderXPText(Rectangle rectHeader, Graphics g)
        {
            Rectangle rectText = rectHeader;
            rectText.X += 7;
            rectText.Width -= 4;

            if (Consts.OS_WIN7 == osId)
            {
                rectText.Y += 1;
                rectText.X -= 4;
            }

            if (Consts.HEADER_STATE_PRESSED == headerState)
            {
                rectText.X++;
                rectText.Y++;
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
            // The Font and StringFormat are created on each paint and disposed at the end of the
            // method.
            Font headerFont = new Font(Font, FontStyle.Bold);
            string text = Utility.GetEllipsedText(
                (null != parentView) ? parentView.Columns[0].Text : TMP_HEADER_TEXT,
                g, headerFont, rectText);
            g.DrawString(text, headerFont, SystemBrushes.ControlText, rectText, stringFormat);

            headerFont.Dispose();
            stringFormat.Dispose();
        }

        /// <summary>
        /// Classic-style version: the text starts 4 pixels in and 1 down, with the same pressed
        /// offset and ellipsis handling.
        /// </summary>
        private void DoDrawHeaderNormalText(Rectangle rectHeader, Graphics g)
        {
            Rectangle rectText = rectHeader;
            rectText.X += 4;
            rectText.Width -= 4;
            rectText.Y += 1;

            if (Consts.HEADER_STATE_PRESSED == headerState)
            {
                rectText.X++;
                rectText.Y++;
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
            Font headerFont = new Font(Font, FontStyle.Bold);
            string text = Utility.GetEllipsedText(
                (null != parentView) ? parentView.Columns[0].Text : TMP_HEADER_TEXT,
                g, headerFont, rectText);
            g.DrawString(text, headerFont, SystemBrushes.ControlText, rectText, stringFormat);

            headerFont.Dispose();
            stringFormat.Dispose();
        }

        /// <summary>
        /// Fills one bar per row from just below the header downward, taking items from topIndex
        /// on; once the items run out, the remaining bars are filled with the window color and left
        /// empty. A selected row gets the highlight colors only while the parent list view has
        /// focus, otherwise the control gray. Each bar gets a control-colored outline, an optional
        /// 11 x 11 icon and the shortened item text.
        /// </summary>
        private void DoDrawData(Graphics g)
        {
            ImageList imgList = null;
            if ((null != parentView)
                && (null != parentView.SmallImageList))
            {
                imgList = parentView.SmallImageList;
            }

            // The row area starts at headerHeight with X 1 and width Bounds.Width - 2. Win7 widens
            // it, and also moves it one pixel left when visual styles are on; Win2K moves it down
            // two pixels.
            Rectangle rectItem =  new Rectangle(0,
                                                headerHeight,
                                                Bounds.Width - 1,
                                                Bounds.Height - headerHeight - 1);
            rectItem.X++;
            rectItem.Width--;

            if (Consts.OS_WIN7 == osId)
            {
                if ((true == VisualStyleInformation.IsSupportedByOS)
                    && (true == VisualStyleInformation.IsEnabledByUser))
                {
                    rectItem.X--;
                    rectItem.Width += 2;
                }
                else
                {
                    rectItem.Width += 1;
                }
            }

            if (Consts.OS_WIN2K == osId)
            {
                rectItem.Y += 2;
            }

            int row = 0;
            int index = topIndex;

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Near;

            Font listFont;
            if (null != parentView)
            {
                listFont = parentView.Font;
            }
            else
            {
                listFont = Font;
            }

            bool changedBackgroundColor = false;
            // Rows are drawn until a row's top passes Bounds.Bottom, and index advances only for
            // rows that held an item.
            while (true)
            {
                int y = rectItem.Top + (itemHeight * row);
                if (y > Bounds.Bottom)
                {
                    break;
                }

                FixedHeaderItem item = null;
                if ((-1 != index)
                    && (index < items.Count))
                {
                    item = items[index];
                }

                changedBackgroundColor = false;

                Brush rectBrush;
                Brush textBrush;
                if ((null != item) && (item.Selected))
                {
                    if (parentView.Focused)
                    {
                        rectBrush = SystemBrushes.Highlight;
                        textBrush = SystemBrushes.HighlightText;
                    }
                    else
                    {
                        rectBrush = SystemBrushes.Control;
                        textBrush = SystemBrushes.WindowText;
                    }
                }
                else
                {
                    // Only the per-item background brush is created here; the system brushes are
                    // shared, which is why changedBackgroundColor marks the one brush to dispose
                    // after filling.
                    if (null != item)
                    {
                        rectBrush = new SolidBrush(item.BackgroundColor);
                        changedBackgroundColor = true;
                    }
                    else
                    {
                        rectBrush = SystemBrushes.Window;
                    }

                    textBrush = SystemBrushes.WindowText;
                }

                Rectangle rectSelectedBar
                    =  new Rectangle(rectItem.X - 1,
                                     y,
                                     rectItem.Width + 1,
                                     itemHeight);

                g.FillRectangle(rectBrush, rectSelectedBar);
                g.DrawRectangle(SystemPens.Control, rectSelectedBar);

                if (changedBackgroundColor)
                {
                    rectBrush.Dispose();
                }

                if (null != item)
                {
                    if ((null != imgList)
                        && (-1 != item.ImageIndex))
                    {
                        // The icon sits 5 pixels in and 1 down from the bar. With a non-Win7 bar
                        // at X 0, the icon ends at X 16 and the text rectangle starts at 0 + 3 +
                        // 14 = 17, just past it.
                        Rectangle rectImg = new Rectangle(rectSelectedBar.X, rectSelectedBar.Y, 11, 11);
                        rectImg.X += 5;
                        rectImg.Y += 1;

                        imgList.Draw(g, rectImg.X, rectImg.Y, item.ImageIndex);
                    }

                    Rectangle rectText
                        = new Rectangle(rectSelectedBar.X, rectSelectedBar.Y, rectSelectedBar.Width, rectSelectedBar.Height);
                    rectText.X += 3;
                    rectText.Y += 1;
                    rectText.Width -= 3;
                    rectText.Height -= 1;
                    rectText.X += 14;
                    rectText.Width -= 14;

                    // On Win7 the text moves 2 pixels down and 11 pixels left (themed) or 12
                    // (classic).
                    if (osId == Consts.OS_WIN7)
                    {
                        if ((true == VisualStyleInformation.IsSupportedByOS)
                            && (true == VisualStyleInformation.IsEnabledByUser))
                        {
                            rectText.Y += 2;
                            rectText.X -= 11;
                        }
                        else
                        {
                            rectText.Y += 2;
                            rectText.X -= 12;
                        }
                    }

                    string txt = Utility.GetEllipsedText(item.Text, g, listFont, rectText);

                    g.DrawString(txt, listFont, textBrush, rectText, stringFormat);
                    index++;
                }

                row++;
            }

            // The left border is a window-colored line on XP with visual styles enabled, and black
            // otherwise.
            if (Consts.OS_WINXP == osId)
            {
                if (VisualStyleInformation.IsEnabledByUser)
                {
                    g.DrawLine(SystemPens.Window,
                            rectItem.Left - 1, rectItem.Top,
                            rectItem.Left - 1, rectItem.Bottom);
                }
                else
                {
                    g.DrawLine(Pens.Black,
                            rectItem.Left - 1, rectItem.Top,
                            rectItem.Left - 1, rectItem.Bottom);
                }
            }
            else
            {
                g.DrawLine(Pens.Black,
                        rectItem.Left - 1, rectItem.Top,
                        rectItem.Left - 1, rectItem.Bottom);
            }


            stringFormat.Dispose();
        }

        /// <summary>
        /// A disabled panel shows no header text or rows. The whole area is filled with the control
        /// color, and the classic style adds black lines along the top and left edges. It still
        /// returns early when the header height cannot be read.
        /// </summary>
        private void DoDrawDisabledHeaderAndData(Graphics g)
        {
            // ヘッダ高さ
            if (-1 == headerHeight)
            {
                headerHeight = GetHeaderHeight();
            }

            if (-1 == headerHeight)
            {
                return;
            }

            Rectangle rect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            if ((true == VisualStyleInformation.IsSupportedByOS)
                && (true == VisualStyleInformation.IsEnabledByUser))
            {
                DoDrawDisabledHeaderAndDataXPBackground(rect, g);
            }
            else
            {
                DoDrawDisabledHeaderAndDataNormalBackground(rect, g);
            }
        }

        private void DoDrawDisabledHeaderAndDataXPBackground(Rectangle rect, Graphics g)
        {
            g.FillRectangle(SystemBrushes.Control, 0, 0, rect.Width, rect.Height);
        }

        private void DoDrawDisabledHeaderAndDataNormalBackground(Rectangle rect, Graphics g)
        {
            g.FillRectangle(SystemBrushes.Control, 0, 0, rect.Width, rect.Height);
            g.DrawLine(System.Drawing.Pens.Black, 0, 0, rect.Right, 0);
            g.DrawLine(System.Drawing.Pens.Black, 0, 0, 0, rect.Bottom);
        }

        /// <summary>
        /// The row height is 13 pixels by default and 16 on Vista (through TMP_ITEM_HEIGHT) or
        /// Win7; it never returns -1.
        /// </summary>
        private int GetItemHeight()
        {
            int result = -1;
            result = TMP_ITEM_HEIGHT;

            if (Consts.OS_WIN7 == osId)
            {
                result = 16;
            }

            return result;
        }

        /// <summary>
        /// Sends LVM_GETHEADER to the parent list view to get its header control's handle, then
        /// uses that window's rectangle height. Returns -1 while ParentView is null, which makes
        /// the callers skip drawing and hit-testing.
        /// </summary>
        private int GetHeaderHeight()
        {
            int result = -1;
            if (null != parentView)
            {
                result = APIWrapper.GetWindowRect(
                             APIWrapper.SendMessage(parentView.Handle, APIWrapper.LVM_GETHEADER, new IntPtr(0), new IntPtr(0))
                         ).Height;
            }

            return result;
        }

        #endregion
    }
}
