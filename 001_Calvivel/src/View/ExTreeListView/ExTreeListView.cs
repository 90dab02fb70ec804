/*
 * Shows a tree inside a details-mode ListView. Only visible rows live in Items: expanding a row
 * inserts its children right after it, and collapsing removes them recursively. Owner drawing
 * indents column 0 by each row's level and, in Icon mode, draws a plus or minus box that a click
 * on it toggles; a double-click toggles the first selected row. The click and draw handlers cast
 * rows to ExTreeListViewItem, so every row must be one. A row's Expand and Collapse call into this
 * view and then set the row's IsExpand flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Calvivel.View.ExTreeListView
{
    /// <summary>
    /// ListView扩展插件，用于制作树型列表
    /// </summary>
    public class ExTreeListView : ListView
    {
        /// <summary>
        /// 缩进类型
        /// </summary>
        public enum Indent
        {
            /// <summary>
            /// 无缩进
            /// </summary>
            None,
            /// <summary>
            /// 空格缩进
            /// </summary>
            Space,
            /// <summary>
            /// 图标缩进
            /// </summary>
            Icon,
            /// <summary>
            /// 连接线缩进
            /// </summary>
            Line,
        }
        /// <summary>
        /// 缩进类型
        /// </summary>
        public Indent TreeIndent { get; set; }
        /// <summary>
        /// 缩进值（当TreeIndent为Space时使用）
        /// </summary>
        public int SpaceIndentSize { get; set; }
        /// <summary>
        /// 是否支持双击时展开列表
        /// </summary>
        public bool IsItemDblClickToggle { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        public ExTreeListView()
        {
            this.View = System.Windows.Forms.View.Details;
            TreeIndent = Indent.None;
            SpaceIndentSize = 12;
            IsItemDblClickToggle = true;
            // OwnerDraw must be on for DrawColumnHeader and DrawSubItem to be raised; the header
            // handler simply asks for default drawing.
            OwnerDraw = true;
            DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(ExTreeListView_DrawColumnHeader);
            DrawSubItem += new DrawListViewSubItemEventHandler(ExTreeListView_DrawSubItem);
            DoubleClick += new EventHandler(ExTreeListView_DoubleClick);
            Click += new EventHandler(ExTreeListView_Click);
        }
        //响应Click事件
        void ExTreeListView_Click(object sender, EventArgs e)
        {
            //取得当前鼠标位置
            System.Drawing.Point pos = Cursor.Position;
            // Click carries no coordinates, so the cursor's screen position is converted to client
            // coordinates for the hit test.
            System.Drawing.Point pt = this.PointToClient(pos);
            //取得此位置的列表项
            ListViewHitTestInfo info = HitTest(pt);
            if (info == null || info.Item == null)
            {
                return;
            }
            //取得列表项
            ExTreeListViewItem item = (ExTreeListViewItem)info.Item;
            //如果不存在子项，则无需处理
            // The box is drawn only with the Icon indent, so only then is it clickable.
            if (!item.IsExpandable() || Indent.Icon != TreeIndent)
            {
                return;
            }

            //列表项的显示图片的矩形区域（左侧）
            System.Drawing.Rectangle rect = new Rectangle(info.Item.Bounds.X + 4 + item.GetLevel() * SpaceIndentSize, info.Item.Bounds.Y + 3, 8, 8);
            //判断按钮是否被点击
            if (IsIncludePointInRect(rect, pt))
            {
                //判断列表是否被展开
                if (item.IsExpand)
                {//如果已被展开，则折叠
                    // The clickable box is 8 by 8 at X + 4 + level * SpaceIndentSize, Y + 3. For
                    // example, level 2 with size 12 and row X 0 gives 28..36, the same spot where
                    // DrawSubItem draws the box (text at 4 + 24 + 13 = 41, box at 41 - 13 = 28).
                    item.Collapse();
                }
                else
                {
                    item.Expand();
                }
            }
        }
        //响应DoubleClick事件
        void ExTreeListView_DoubleClick(object sender, EventArgs e)
        {
            //如果不开启双击是，则返回
            if (!IsItemDblClickToggle)
            {
                return;
            }
            //如果未选择，则返回
            if (SelectedItems.Count == 0)
            {
                return;
            }
            // Only the first selected row is toggled; any other selected rows are ignored.
            ExTreeListViewItem item = (ExTreeListViewItem)SelectedItems[0];
            if (item.IsExpand)
            {
                item.Collapse();
            }
            else
            {
                item.Expand();
            }
        }
        /// <summary>
        /// 展开子项
        /// </summary>
        /// <param name="lvItem">项</param>
        public void Expand(ExTreeListViewItem lvItem)
        {
            // The public entry passes isFirst true, so only the outermost call wraps the work in
            // BeginUpdate and EndUpdate.
            Expand(lvItem, true);
        }
        /// <summary>
        /// 展开子项
        /// </summary>
        /// <param name="lvItem">子项</param>
        /// <param name="isFirst">是否为第一次执行此方法</param>
        private void Expand(ExTreeListViewItem lvItem, bool isFirst)
        {
            //如果不存在子项，则无需展开
            // A row that is not in the list, under a collapsed parent, only keeps its IsExpand
            // flag; its children are shown when the parent expands.
            if (!lvItem.IsExpandable() || lvItem.Index < 0)
            {
                return;
            }

            //是否为第一次执行此方法，如果是，则开始绘制
            if (isFirst)
            {
                BeginUpdate();
            }

            // Children are inserted in reverse at the same index, and each insert pushes the ones
            // already placed down, so they end in their original order right under the parent.
            // With children A and B, where B is expanded with B1: B goes in, B1 lands below it,
            // then A goes above, giving A, B, B1.
            int i = lvItem.Index + 1;
            for (int n = lvItem.Children.Count - 1; n >= 0; n--)
            {
                ExTreeListViewItem item = lvItem.Children[n];
                Items.Insert(i, item);

                if (item.IsExpand)
                {
                    // An expanded child shows its own children too, so expansion state set on
                    // hidden rows is restored when their ancestor opens.
                    Expand(item, false);
                }
            }

            //是否为第一次执行此方法，如果：是，则结束绘制
            if (isFirst)
            {
                EndUpdate();
            }
        }
        /// <summary>
        /// 折叠子项
        /// </summary>
        /// <param name="lvItem">项</param>
        public void Collapse(ExTreeListViewItem lvItem)
        {
            Collapse(lvItem, true);
        }
        /// <summary>
        /// 折叠子项
        /// </summary>
        /// <param name="lvItem">项</param>
        /// <param name="isFirst">是否为第一次执行此方法</param>
        private void Collapse(ExTreeListViewItem lvItem, bool isFirst)
        {
            //如果不存在子项，则无需折叠
            if (!lvItem.IsExpandable())
            {
                return;
            }

            if (isFirst)
            {
                BeginUpdate();
            }

            // Each child's descendants are removed before the child itself. A child's own IsExpand
            // is left unchanged, so expanding the parent again shows that child expanded as
            // before.
            foreach (ExTreeListViewItem item in lvItem.Children)
            {
                Collapse(item, false);
                Items.Remove(item);
            }

            if (isFirst)
            {
                EndUpdate();
                lvItem.Text = lvItem.Text;
            }
        }

        /// <summary>
        /// 绘制列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ExTreeListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// 绘制行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ExTreeListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            //如果缩进类型为无，则执行默认绘制
            if (Indent.None == TreeIndent)
            {
                // With no indent the whole row is drawn by the list itself.
                e.DrawDefault = true;
                return;
            }

            //实际详细列表项
            ExTreeListViewItem item = (ExTreeListViewItem)e.Item;

            //行背景矩形（底部要预留出Grid线）
            System.Drawing.Rectangle rectBack = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            rectBack.Height -= 1;

            //文本背景矩形（左侧及顶侧预留像素，目的为了视觉上协调，有一定的表格距离）
            System.Drawing.Rectangle rectTxtBack = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            rectTxtBack.X += 4;
            rectTxtBack.Y += 2;
            rectTxtBack.Width -= 4;

            //如果是第一列，且树是空格缩进，则此类所有列都要预留出给定的空格数量
            if (e.ColumnIndex == 0 && Indent.Space == TreeIndent)
            {
                // Space mode shifts only column 0; for example, level 2 with SpaceIndentSize 12
                // moves the text 24 pixels to the right.
                int level = item.GetLevel();
                rectTxtBack.X += SpaceIndentSize * level;
                rectTxtBack.Width -= SpaceIndentSize * level;
            }


            int iconSize = 13;
            //如果是第一列，且树是图标缩进，则仅有第一列（标题列）要预留给定的空格数量（为图标位置预留），这里的图标是绘制于列表汉字之前左侧的加号图标。
            if (e.ColumnIndex == 0 && Indent.Icon == TreeIndent)
            {
                int level = item.GetLevel();
                // Icon mode adds 13 more pixels for the box. For example, level 1 with size 12
                // puts the text at X + 4 + 12 + 13 = X + 29 and the box at X + 16.
                rectTxtBack.X += SpaceIndentSize * level + iconSize;
                rectTxtBack.Width -= SpaceIndentSize * level + iconSize;
            }

            // EndEllipsis cuts long text with an ellipsis. Column alignment then adds centring or
            // right alignment, while left alignment adds Default, which is zero.
            TextFormatFlags txtFormat = TextFormatFlags.EndEllipsis;
            if (Columns[e.ColumnIndex].TextAlign == HorizontalAlignment.Center)
            {
                txtFormat = txtFormat | TextFormatFlags.HorizontalCenter;
            }
            else if (Columns[e.ColumnIndex].TextAlign == HorizontalAlignment.Left)
            {
                txtFormat = txtFormat | TextFormatFlags.Default;
            }
            else if (Columns[e.ColumnIndex].TextAlign == HorizontalAlignment.Right)
            {
                txtFormat = txtFormat | TextFormatFlags.Right;
            }


            Brush bkBrush;

            //取得前景（文本）色及背景颜色
            Color foreColor;
            Color backColor;
            // Selection colors take precedence. Subitem colors apply only outside column 0 and
            // only when UseItemStyleForSubItems is false; otherwise the row's own colors are used.
            if (e.Item.Selected)
            {
                //如果被选择，则设置选择时的背景颜色
                foreColor = System.Drawing.SystemColors.HighlightText;
                backColor = SystemColors.Highlight;
            }
            else if (e.ColumnIndex != 0 && !e.Item.UseItemStyleForSubItems)
            {//如果不是第一列，且子项使用各自样式，则使用子项前景、背景色
                backColor = e.SubItem.BackColor;
                foreColor = e.SubItem.ForeColor;
            }
            else
            {//否则，使用项的前景、背景色
                backColor = e.Item.BackColor;
                foreColor = e.Item.ForeColor;
            } 
            bkBrush = new SolidBrush(backColor);

            //绘制背景
            e.Graphics.FillRectangle(bkBrush, rectBack);
            //如果是第一列，且树缩进为图标，且子项存在，则绘制+图标
            if (e.ColumnIndex == 0
                && Indent.Icon == TreeIndent
                && item.IsExpandable())
            {
                //十字图标的左上角位置
                int iconX = rectTxtBack.X - iconSize;
                int iconY = rectTxtBack.Y + 1;

                // The box is an 8 by 8 gray square with a black minus for an expanded row and a
                // black plus for a collapsed one.
                e.Graphics.DrawRectangle(Pens.Gray, iconX, iconY, 8, 8);
                if (item.IsExpand)
                {//如果列表已被展开，则绘制一条横线，否则绘制十字图标
                    e.Graphics.DrawLine(Pens.Black, iconX+2, iconY + 4, iconX +6, iconY + 4);
                }
                else
                {
                    e.Graphics.DrawLine(Pens.Black, iconX+4, iconY+2, iconX+4, iconY+6);
                    e.Graphics.DrawLine(Pens.Black, iconX+2, iconY+4, iconX+6, iconY+4);
                }

            }
            //绘制文本
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font, rectTxtBack, foreColor, txtFormat);

            //关闭资源
            bkBrush.Dispose();
        }



        private bool IsIncludePointInRect(System.Drawing.Rectangle rect, System.Drawing.Point pt)
        {
            // Right and Bottom count as inside, so an 8 by 8 rectangle accepts a 9 by 9 pixel
            // area.
            return IsIncludePointInRect(rect.Left, rect.Top, rect.Right, rect.Bottom, pt.X, pt.Y);
        }

        private bool IsIncludePointInRect(int left, int top, int right, int bottom, int x, int y)
        {
            if (left <= x
                && right >= x
                && top <= y
                && bottom >= y)
            {
                return true;
            }
            return false;
        }
    }
}
