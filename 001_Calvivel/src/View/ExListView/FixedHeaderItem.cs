/*
 * Holds the display data for one row of the fixed header panel: the text, selection flag,
 * background color and image index. SyncData copies these from each list view item, and DoDrawData
 * reads them when painting.
 */
using System.Drawing;

namespace Calvivel.View.ExListView
{
    public class FixedHeaderItem
    {
        #region "プロパティ"

        private string text = "";

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private bool selected = false;

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        private Color backgroundColor = SystemColors.Window;

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// -1 means no image; DoDrawData draws an icon only when this is not -1 and the list view
        /// has a small image list.
        /// </summary>
        private int imageIndex = -1;

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        #endregion

        #region "コンストラクタ"

        public FixedHeaderItem()
        {
        }

        public FixedHeaderItem(string text)
        {
            Text = text;
        }

        #endregion
    }
}
