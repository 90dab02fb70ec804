/*
 * A tree node that is also a list row. It holds its owning view, its parent node, its child nodes
 * and an expanded flag. Expand and Collapse return early when the node is already in that state;
 * otherwise they ask the view to insert or remove descendant rows and then set IsExpand. The depth
 * is computed from the parent chain on first request and cached; the parent is set only in the
 * constructor.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvivel.View.ExTreeListView
{
    /// <summary>
    /// 扩展列表项
    /// </summary>
    public class ExTreeListViewItem : ListViewItem
    {
        /// <summary>
        /// 所属列表
        /// </summary>
        private ExTreeListView parentView;
        /// <summary>
        /// 所属数据源
        /// </summary>
        private ExTreeListViewItem parentData;
        /// <summary>
        /// 子项列表
        /// </summary>
        public List<ExTreeListViewItem> Children { get; set; }
        /// <summary>
        /// 是否已经展开
        /// </summary>
        public bool IsExpand { get; private set; }
        /// <summary>
        /// 子项等级
        /// </summary>
        private int level = -1;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="parentView">所属列表</param>
        /// <param name="parentData">所属数据源</param>
        public ExTreeListViewItem(ExTreeListView parentView, ExTreeListViewItem parentData)
        {
            this.parentView = parentView;
            this.parentData = parentData;
            this.Children = new List<ExTreeListViewItem>();
            IsExpand = false;
        }
        /// <summary>
        /// 展开子列表
        /// </summary>
        public void Expand()
        {
            if (IsExpand)
            {
                return;
            }
            // The view only inserts rows when this node is already in the list; the flag is set
            // either way.
            parentView.Expand(this);
            IsExpand = true;
        }
        /// <summary>
        /// 折叠子列表
        /// </summary>
        public void Collapse()
        {
            if (!IsExpand)
            {
                return;
            }
            parentView.Collapse(this);
            IsExpand = false;
        }
        /// <summary>
        /// 是否存在子项
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsExpandable()
        {
            // A node counts as expandable whenever Children is non-empty, whether or not it is
            // currently expanded.
            return Children.Count != 0;
        }
        /// <summary>
        /// 取得子项等级
        /// </summary>
        /// <returns>列表子项等级</returns>
        public int GetLevel()
        {
            //采用延时加载方式，如果没有，则加载，否则，直接返回以前已加载的值
            //仅在初始返回级别时有效
            if (-1 == level)
            {
                // A root is level 0, its child 1 and a grandchild 2; each ancestor's level is
                // cached on the way up.
                if (parentData == null)
                {
                    level = 0;
                }
                else
                {
                    level = parentData.GetLevel() + 1;
                }
            }
            return level;
        }
    }
}
