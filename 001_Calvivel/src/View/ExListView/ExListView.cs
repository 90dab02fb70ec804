/*
 * A details-mode ListView that keeps a separate FixedHeaderPanel in step with its first column, so
 * that column can stay on screen while the list scrolls sideways. WndProc catches item insert,
 * set-text, delete and delete-all messages before the list handles them, and sort messages after,
 * and copies each change into the panel's rows by index. A selection change only raises a flag,
 * which the next WM_PAINT consumes. That paint also works out the first visible row from the first
 * item's Y position and passes it to the panel. Size and column-width events resize the panel, and
 * columns are hidden by zeroing their width and later restoring the saved width. SyncNamePanel
 * must be set before InitHeader and before rows are added; otherwise every hook returns early and
 * the panel falls out of step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices;

namespace Calvivel.View.ExListView
{
    public class ExListView : ListView
    {

        /// <summary>
        /// 选择索引是否发生了变化（待下一次绘制时同步）
        /// </summary>
        private bool isSelectedEventOcuurs = false;
        /// <summary>
        /// 同步名称存储器
        /// </summary>
        private FixedHeaderPanel syncNamePanel;

        /// <summary>
        /// 是否固定第一列（名称列），使其在水平滚动条滚动时固定显示
        /// </summary>
        public bool IsFixedFirstColumn
        {
            get
            {
                return isFixedFirstColumn;
            }
            set
            {
                // The panel's visibility follows the flag only when a panel is already attached; a
                // panel attached later gets the flag in InitHeader.
                isFixedFirstColumn = value;
                if (syncNamePanel != null)
                {
                    syncNamePanel.Visible = isFixedFirstColumn;
                }
            }
        }
        /// <summary>
        /// 同步名称存储器
        /// </summary>
        public FixedHeaderPanel SyncNamePanel
        {
            get
            {
                return syncNamePanel;
            }
            set
            {
                // Assigning a panel copies no existing rows; only rows added afterwards through
                // the hooked messages reach it.
                syncNamePanel = value;
            }
        }

        /// <summary>
        /// 所有选项样式
        /// </summary>
        private int TOP_INDEX_POS_NORMAL = 18;

        /// <summary>
        /// Each offset is the Y position of row 0 when the list is scrolled to the top, because
        /// UpdateTopIndex gives row 0 exactly when Position.Y equals the offset; one offset is
        /// chosen per visual style and OS.
        /// </summary>
        private int TOP_INDEX_POS_XP = 22;

        private int TOP_INDEX_POS_VISTA = 24;

        /// <summary>
        /// Row pitch used as the divisor in UpdateTopIndex; the Win7 path uses ITEM_HEIGHT_WIN7
        /// instead.
        /// </summary>
        private int ITEM_HEIGHT = 13;
        private int ITEM_HEIGHT_WIN7 = 16;

        /// <summary>
        /// Starts at XP and changes only in the constructor, so the Vista branch of UpdateTopIndex
        /// depends on this value and not on a fresh OS check.
        /// </summary>
        private int OS_VER = Consts.OS_WINXP;

        /// <summary>
        /// The handlers are wired here, so every instance mirrors resizes, selection and enabled
        /// state into the panel once one is attached.
        /// </summary>
        public ExListView()
        {
            //注册Event事件
            ColumnWidthChanging += new ColumnWidthChangingEventHandler(ColumnWidthChangingEvent);
            ColumnWidthChanged += new ColumnWidthChangedEventHandler(ColumnWidthChangedEvent);
            SizeChanged += new EventHandler(SizeChangedEvent);
            SelectedIndexChanged +=new EventHandler(SelectedIndexChangedEvent);
            EnabledChanged += new EventHandler(EnabledChangedEvent);
            //初始化
            isSelectedEventOcuurs = false;
            




            //设置默认样式
            View = System.Windows.Forms.View.Details;
            // FullRowSelect and HideSelection false keep the selection visible and whole-row; the
            // mirrored selection in the panel relies on the list's own Selected flags.
            FullRowSelect = true;
            GridLines = true;
            HideSelection = false;
            // Only on Vista do the NORMAL offset and row pitch become 16; other systems keep 18
            // and 13, and Win7 uses its own constants in UpdateTopIndex.
            if(Consts.OS_WINVISTA==Utility.GetOS())
            {
                OS_VER = Consts.OS_WINVISTA;
                ITEM_HEIGHT = 16;
                TOP_INDEX_POS_NORMAL = 16;
            }

        }

        /// <summary>
        /// 初始化同步面板
        /// </summary>
        public void InitHeader()
        {
            //初始化宽度
            int w = 0;
            // With no columns the panel starts zero wide; DoResizeSyncNamePanel falls back to 120
            // in that case.
            if (Columns.Count != 0)
            {
                w =  Columns[0].Width;
            }

            // Places the panel one pixel inside the list's top-left corner in the parent's
            // coordinates, so the list must already be positioned and SyncNamePanel set before
            // this call.
            syncNamePanel.Location = new Point(Left + 1, Top + 1);
            syncNamePanel.Size = new Size(w, Height);
            syncNamePanel.Visible = isFixedFirstColumn;
            // Keeps the panel drawn on top of the list, where it covers the first column.
            syncNamePanel.BringToFront();
        }

        /// <summary>
        /// 单选操作
        /// </summary>
        /// <param name="index"></param>
        public void SelectItems(int index)
        {
            // Walks every row so that only the row at index ends up selected; an index that
            // matches no row clears the whole selection.
            foreach (ListViewItem item in Items)
            {
                if (index == item.Index)
                {
                    if (!item.Selected)
                    {
                        item.Selected = true;
                    }
                }
                else
                {
                    if (item.Selected)
                    {
                        item.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// 在Alt被按下时的操作
        /// 目前实现为：如果选中，则取消；如果没有，则选中
        /// </summary>
        /// <param name="index"></param>
        public void SelectItemsWithAltKey(int index)
        {
            // Toggles a single row and leaves the others alone; an index at or past Count does
            // nothing.
            if (index < Items.Count)
            {
                Items[index].Selected = !Items[index].Selected;
            }
        }
        /// <summary>
        /// 在Shift被按下时的操作
        /// 目前实现为：按指定的起点和终点，进行别的操作
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        public void SelectItemsWithShiftKey(int startIndex, int endIndex)
        {
            // The two ends may arrive in either order. For example, start 7 and end 3 become 3..7,
            // both inclusive, and every row outside that range is deselected.
            if (endIndex < startIndex)
            {
                int tmp = endIndex;
                endIndex = startIndex;
                startIndex = tmp;
            }
            foreach (ListViewItem item in Items)
            {
                if (item.Index >= startIndex && item.Index <= endIndex)
                {
                    if (!item.Selected)
                    {
                        item.Selected = true;
                    }
                }
                else
                {
                    if (item.Selected)
                    {
                        item.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// 选择索引变化时的事件处理
        /// 设置一个标志位，待下一个画面刷新时进行选择的同步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedIndexChangedEvent(object sender, EventArgs e)
        {
            // The flag is set only while the panel is shown. The copy itself happens in
            // HookWMPaint, so several selection changes before one paint cost a single sync.
            if (syncNamePanel == null
                || (!syncNamePanel.Visible))
            {
                return ;
            }
            isSelectedEventOcuurs = true;
        }

        /// <summary>
        /// 对选择索引进行同步
        /// </summary>
        private void SyncSelectedIndex()
        {
            if (syncNamePanel == null)
            {
                return;
            }
            // Copies by position, so the panel must hold at least as many rows as the list, in the
            // same order; the insert, delete and sort hooks keep that true.
            for (int i=0;i<Items.Count;i++)
            {
                syncNamePanel.Items[i].Selected=Items[i].Selected;
            }
        }

        /// <summary>
        /// 整个控件大小变更事件引起的同步名称面板尺寸的变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SizeChangedEvent(object sender, EventArgs e)
        {
            //同步名称面板大小
            DoResizeSyncNamePanel();
        }
        /// <summary>
        /// 列长度变化过程中的时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColumnWidthChangingEvent(object sender, ColumnWidthChangingEventArgs e)
        {
            //同步名称面板大小
            DoResizeSyncNamePanel();
        }
        /// <summary>
        /// 列长度变化后的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColumnWidthChangedEvent(object sender, ColumnWidthChangedEventArgs e)
        {
            //同步名称面板大小
            DoResizeSyncNamePanel();
        }

        /// <summary>
        /// 列表是否允许编辑的状态变化引起的同步名称面板是否允许编辑的状态变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnabledChangedEvent(object sender, EventArgs e)
        {
            // Enabled is copied only while the panel is visible, so a change made while it is
            // hidden is not carried over until the next change.
            if (syncNamePanel == null
                || (!syncNamePanel.Visible))
            {
                return ;
            }

            syncNamePanel.Enabled = Enabled;
        }

        /// <summary>
        /// 同步名称面板大小
        /// 对visible，scroll，width，height的4(2*2)种情况需要排列组合为16种情况
        /// bs1       bs2
        /// 1  1 
        /// 1  0
        /// 0  1
        /// 0  0
        /// bs3       bs4
        /// 1  1
        /// 1  0
        /// 0  1
        /// 0  0
        /// (以名称列宽120为例):
        /// bs1 bs2 必须条件        width                 height
        /// 1   1   宽度=visible(1)、scroll(1)(eg:5+16=21)      120+2   最外层宽度 - 滚动条宽度 - 2
        /// 1   0   宽度=visible(1)(eg:5)                       120+2   最外层宽度 - 2
        /// 0   1   no action
        /// 0   0   no action
        /// bs3 bs4 注意条件-是继负4这4种情况之后判断的        width                 height
        /// 1   1   宽度=visible(1)、scroll(1)(eg:5+16=21)      120+2   外层宽  - 水平滚动条高度 - 2
        /// 1   0   宽度=visible(1)(eg:5)                       120+2   外层宽  - 2
        /// 0   1   no action
        /// 0   0   no action
        /// /// 最终结果
        /// bs1 bs2 width            height
        /// 1   1   120+2            min(最外层宜度 - 滚动条宽度 - 2,外层宽  - 水平滚动条高度 - 2)
        /// 1   0   120+2            min(最外层宜度 - 2,最外层宽度 - 2)
        /// 0   1   no action
        /// 0   0   no action
        /// </summary>
        public void DoResizeSyncNamePanel()
        {
            if (syncNamePanel == null
                ||(!syncNamePanel.Visible))
            {
                return ;
            }
            bool bVertical=false;
            bool bHorizontal=false;
            // Reads the live window style rather than a property to learn which scroll bars the
            // list shows at this moment.
            uint winCurStyle = APIWrapper.GetWindowLong(Handle);

            //维持状态
            if ((winCurStyle & (uint)WindowStyles.WS_VSCROLL) == (uint)WindowStyles.WS_VSCROLL)
            {
                bVertical = true;
            }
            if ((winCurStyle & (uint)WindowStyles.WS_HSCROLL) == (uint)WindowStyles.WS_HSCROLL)
            {
                bHorizontal = true;
            }

            //取得名称面板矩形大小
            Rectangle nameRect = syncNamePanel.Bounds;
            int nameHeight=0;
            int nameWidth=0;

            //调整状态
            #region
            nameHeight = Height;
            // Height example: a list 300 pixels high with a 17-pixel horizontal bar gives 300 - 17
            // - 2 = 281, then 280 after the decrement below.
            if (bHorizontal)
            {
                nameHeight -= SystemInformation.HorizontalScrollBarHeight;
            }
            nameHeight -= 2;

            if (Columns.Count != 0)
            {
                nameWidth = Columns[0].Width;
            }
            else
            {
                // Fallback width used when the list has no columns.
                nameWidth = 120;
            }
            nameWidth += 2;

            

            // The panel is never wider than the list minus any vertical bar. For example, a
            // 400-pixel first column gives 402, and in a 300-wide list with a 17-pixel bar that is
            // capped to 283, then 282 after the decrement.
            int otherWidth = Width;
            if (bVertical)
            {
                otherWidth -= SystemInformation.VerticalScrollBarWidth;
            }

            //因为对width,height操作进行过
            if(nameWidth>otherWidth)
            {
                nameWidth = otherWidth;
            }
            #endregion

            nameWidth--;
            nameHeight--;
            //重设面板大小，并刷新
            if (nameWidth != nameRect.Width
                || nameHeight != nameRect.Height)
            {
                // The panel is resized and refreshed only when a size actually differs, so
                // repeated events during a column drag do not redraw an unchanged panel.
                syncNamePanel.Width = nameWidth;
                syncNamePanel.Height = nameHeight;
                syncNamePanel.Refresh();
            }
        }

        /// <summary>
        /// 列表项详细结构
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct LVITEM
        {
            /// <summary>
            /// Read with Marshal.PtrToStructure from the pointer a list-view message carries, so
            /// field order and sizes must follow the native LVITEM layout.
            /// </summary>
            public ListViewItemFlags mask;
            public int iItem;
            public int iSubItem;
            public int state;
            public ListViewItemStates stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int lParam;

            // This is only valid it _WIN32_IE >= 0x0300  
            public int iIndent;
        }
        /// <summary>
        /// 列表项标识
        /// </summary>
        public enum ListViewItemFlags
        {
            /// <summary>
            /// These values are the Win32 LVIF_* mask bits that say which LVITEM fields are valid.
            /// </summary>
            LVIF_TEXT = 0x0001,
            LVIF_IMAGE = 0x0002,
            LVIF_PARAM = 0x0004,
            LVIF_STATE = 0x0008,
            LVIF_INDENT = 0x0010,
            LVIF_NORECOMPUTE = 0x0800
        }

        /// <summary>
        /// 钩住listview窗体消息
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Insert, set-text and delete messages are mirrored before base.WndProc, while the
            // list still has its rows as they were when the message was sent, so both sides apply
            // the change at the same index.
            if (Win32Message.WM_PAINT == m.Msg)
            {
                HookWMPaint();
            }
            else if (Win32Message.LVM_INSERTITEMA == m.Msg || Win32Message.LVM_INSERTITEMW == m.Msg)
            {
                HookLVMInsertItem(m.LParam);
            }
            else if (Win32Message.LVM_SETITEMTEXTA == m.Msg || Win32Message.LVM_SETITEMTEXTW == m.Msg)
            {
                HookLVMSetItemText(m.LParam);
            }
            else if (Win32Message.LVM_DELETEITEM == m.Msg)
            {
                HookLVMDeleteItem(m.WParam);
            }
            else if (Win32Message.LVM_DELETEALLITEMS == m.Msg)
            {
                HookLVMDeleteAllItems();
            }

            base.WndProc(ref m);

            // Sorting is mirrored after base handling, because only then do Items report the new
            // order.
            if (Win32Message.LVM_SORTITEMS == m.Msg || Win32Message.LVM_SORTITEMSEX == m.Msg)
            {
                HookLVMSortItem();
            }
        }


        /// <summary>
        /// 响应表单排序消息
        /// </summary>
        private void HookLVMSortItem()
        {
            if (syncNamePanel == null)
            {
                return;
            }
            // Rebuilds each panel row from the list row at the same index, copying text,
            // selection, back color and image. It writes by index and adds no rows, so the panel
            // must already hold Items.Count rows.
            for (int i = 0; i < Items.Count; i++)
            {
                FixedHeaderItem item = new FixedHeaderItem(Items[i].Text);
                item.Selected = Items[i].Selected;
                item.BackgroundColor = Items[i].BackColor;
                item.ImageIndex = Items[i].ImageIndex;
                syncNamePanel.Items[i] = item;
            }
        }

        /// <summary>
        /// 响应插入消息
        /// </summary>
        /// <param name="lParam"></param>
        private void HookLVMInsertItem(IntPtr lParam)
        {
            if (syncNamePanel == null)
            {
                return;
            }
            // lParam points at the native LVITEM carried by the insert message; only its text,
            // image and target index are used.
            LVITEM item = (LVITEM)Marshal.PtrToStructure(lParam, typeof(LVITEM));
            FixedHeaderItem sItem = new FixedHeaderItem(Marshal.PtrToStringUni(item.pszText));
            // New rows start unselected on the window background color, whatever the list row's
            // own colors are.
            sItem.Selected = false;
            sItem.BackgroundColor = SystemColors.Window;
            sItem.ImageIndex = item.iImage;
            // The panel row goes to iItem like the list row; an index past the end appends.
            syncNamePanel.Items.Insert(Math.Min(item.iItem, syncNamePanel.Items.Count), sItem);
        }

        /// <summary>
        /// 响应更改消息
        /// </summary>
        /// <param name="lParam"></param>
        private void HookLVMSetItemText(IntPtr lParam)
        {
            if (syncNamePanel == null)
            {
                return;
            }
            // Only subitem 0 is mirrored, because the panel copies just the first column's text.
            LVITEM item = (LVITEM)Marshal.PtrToStructure(lParam, typeof(LVITEM));
            //name column is 0
            if (item.iSubItem != 0)
            {
                return;
            }
            //Item is out
            if (item.iItem >= syncNamePanel.Items.Count)
            {
                return;
            }
            string sitem = Marshal.PtrToStringUni(item.pszText);
            syncNamePanel.Items[item.iItem].Text = sitem;
        }

        /// <summary>
        /// 响应删除某行消息
        /// </summary>
        /// <param name="wParam"></param>
        private void HookLVMDeleteItem(IntPtr wParam)
        {
            if (syncNamePanel == null)
            {
                return;
            }
            // wParam carries the row index, and the panel drops the row at that same index before
            // the list removes its own.
            int iItem = (int)wParam;
            syncNamePanel.Items.RemoveAt(iItem);
        }

        /// <summary>
        /// 响应删除全部行消息
        /// </summary>
        private void HookLVMDeleteAllItems()
        {
            if (syncNamePanel == null)
            {
                return;
            }
            // Both the panel's top index and this view's cached top index go back to -1, the value
            // UpdateTopIndex computes for an empty list, so the two stay in agreement.
            syncNamePanel.Items.Clear();
            syncNamePanel.TopIndex = -1;
            topIndex = -1;
        }

        /// <summary>
        /// 响应画出消息
        /// </summary>
        private void HookWMPaint()
        {
            // Runs before base.WndProc paints the list. It first applies any pending selection
            // from SelectedIndexChanged, then recomputes the top row.
            if (isSelectedEventOcuurs)
            {
                SyncSelectedIndex();
                isSelectedEventOcuurs = false;
            }
            UpdateTopIndex();
            // The refresh is skipped while the panel is hidden, but the top index above is still
            // kept current.
            if (syncNamePanel == null
                || (!syncNamePanel.Visible))
            {
                return ;
            }
            syncNamePanel.Refresh();
        }
        /// <summary>
        /// 当前左侧滚动条移动到的步数
        /// </summary>
        private int topIndex = -1;

        /// <summary>
        /// 更新左侧滚动值
        /// </summary>
        /// <returns></returns>
        public int UpdateTopIndex()
        {
            if (syncNamePanel == null)
            {
                return 0;
            }
            // An empty list yields -1.
            int newTopIndex = -1;
            if (Items.Count != 0)
            {
                // The first row's Y shrinks as the list scrolls down. The distance it has moved
                // past its unscrolled offset, divided by the row pitch and truncated, gives the
                // first visible row. XP example: Y = -43 gives (43 + 22) / 13 = 5.
                ListViewItem itemOne = Items[0];
                int firstPos = itemOne.Position.Y;
                if (VisualStyleInformation.IsEnabledByUser)
                {
                    // Win7 is checked on every call and uses offset 24 with pitch 16, in the same
                    // form as the other branches. Vista relies on OS_VER, and any other styled
                    // system uses the XP offset.
                    if(Consts.OS_WIN7==Utility.GetOS())
                    {
                        newTopIndex = (-1 * itemOne.Position.Y + TOP_INDEX_POS_VISTA) / ITEM_HEIGHT_WIN7;
                    }
                    else if(Consts.OS_WINVISTA==OS_VER)
                    {
                        newTopIndex = (-1 * (itemOne.Position.Y - TOP_INDEX_POS_VISTA)) / ITEM_HEIGHT;
                    }
                    else
                    {
                        newTopIndex = (-1 * (itemOne.Position.Y - TOP_INDEX_POS_XP)) / ITEM_HEIGHT;
                    }
                }
                else
                {
                    // Without visual styles the NORMAL offset is used, which is 18 normally and 16
                    // after the Vista change in the constructor.
                    newTopIndex = (-1 * (itemOne.Position.Y - TOP_INDEX_POS_NORMAL)) / ITEM_HEIGHT;
                }

            }
            // The panel is told only when the value changes, so unscrolled paints cost nothing
            // extra.
            if (newTopIndex != topIndex)
            {
                topIndex = newTopIndex;
                syncNamePanel.TopIndex = topIndex;
                
                System.Console.WriteLine("setTopIndex="+topIndex);
            }
            return topIndex;
        }

        /// <summary>
        /// 要隐藏的列记录信息
        /// </summary>
        public class HideColumnInfo
        {
            /// <summary>
            /// 列索引
            /// </summary>
            public int Index;
            /// <summary>
            /// 旧的宽度
            /// </summary>
            public int PreWidth;

            /// <summary>
            /// 构造方法
            /// </summary>
            public HideColumnInfo()
            {
                // -1 in both fields marks a record that has not been filled in.
                Index = -1;
                PreWidth = -1;
            }
        }


        /// <summary>
        /// 记录正在隐藏的列
        /// </summary>
        private List<HideColumnInfo> hideColumnInfoList = new List<HideColumnInfo>();

        /// <summary>
        /// Defaults to true, so a panel set up through InitHeader is shown unless the property was
        /// cleared first.
        /// </summary>
        bool isFixedFirstColumn = true;


        /// <summary>
        /// 隐藏给定的列
        /// </summary>
        /// <param name="indexes">隐藏的目标列索引数组</param>
        public void HideColumns(int[] indexes)
        {
            // The batch sits between BeginUpdate and EndUpdate, so the list redraws once for all
            // columns.
            BeginUpdate();
            foreach (int idx in indexes)
            {
                HideColumn(idx);
            }
            EndUpdate();
        }

        /// <summary>
        /// 隐藏指定的列
        /// </summary>
        /// <param name="index">要隐藏的目标索引</param>
        private void HideColumn(int index)
        {
            //如果在此范围之外，则列不存在，返回
            if (index >= Columns.Count)
            {
                return;
            }

            //如果隐藏第0列，注意：由于水平滚动条对此问道敏感，暂时不隐藏
            if (0 == index)
            {
                return;
            }

            //查找是否已经隐藏，如果是则不再隐藏
            bool bHidden = false;
            {
                // A column that is already recorded keeps its first saved width; hiding it again
                // would otherwise save 0 and lose the width.
                foreach (HideColumnInfo si in hideColumnInfoList)
                {
                    if (si.Index == index)
                    {
                        bHidden = true;
                        break;
                    }
                }
            }

            //如果没有隐藏则执行隐藏操作，否则不进行任何处理
            if (!bHidden)
            {
                HideColumnInfo hi = new HideColumnInfo();
                hi.Index = index;
                // The width is saved before it is zeroed, so ShowColumn can restore it.
                hi.PreWidth = Columns[index].Width;
                hideColumnInfoList.Add(hi);

                //记录列操作开始前的事件
                StartHideColumn(hi);
            }
        }

        /// <summary>
        /// 显示指定的列
        /// </summary>
        /// <param name="indexes">要显示的目标列索引列表</param>
        public void ShowColumns(int[] indexes)
        {
            BeginUpdate();
            foreach (int idx in indexes)
            {
                ShowColumn(idx);
            }
            EndUpdate();
        }

        /// <summary>
        /// 显示指定的列
        /// </summary>
        /// <param name="index"></param>
        public void ShowColumn(int index)
        {

            // Column 0 is never hidden, so there is never a record to restore for it.
            if (0 == index)
            {
                return;
            }
            //找到目标显示列对应的隐藏记录，如果不存在，说明以前没有隐藏过，则直接跳过
            HideColumnInfo findHi = null;
            foreach (HideColumnInfo hi in hideColumnInfoList)
            {
                if (hi.Index == index)
                {
                    findHi = hi;
                    break;
                }
            }

            // Restoring the width and dropping the record together let the column be hidden again
            // later with a fresh saved width.
            if (findHi != null)
            {
                //恢复列操作
                EndHideColumn(findHi);

                //移除隐藏记录
                hideColumnInfoList.Remove(findHi);
            }
        }

        private void StartHideColumn(HideColumnInfo hi)
        {
            // The column is hidden with width 0 and stays in Columns, so the indexes of other
            // columns and the saved records do not shift.
            Columns[hi.Index].Width = 0;
        }

        private void EndHideColumn(HideColumnInfo hi)
        {
            Columns[hi.Index].Width = hi.PreWidth;
        }
    }
}
