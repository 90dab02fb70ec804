/*
 * Holds window message and style codes for the list view code. The enum keeps each value with its
 * name so a name can be found from a number. Win32Message repeats the same values as int
 * constants, which, unlike enum members, can be compared directly with an int message code or used
 * as int case labels.
 */
namespace Calvivel.View.ExListView
{
    /// <summary>
    /// 窗口消息（Utility.GetWindowMessage按值取得名称）
    /// </summary>
    enum Win32Messages
    {
        WM_PAINT = 0x000F,
        /// <summary>
        /// The A and W forms are the ANSI and wide-character variants of the same request, as with
        /// LVM_SETITEMTEXTA and LVM_SETITEMTEXTW.
        /// </summary>
        LVM_INSERTITEMA = 0x1007,
        LVM_DELETEITEM = 0x1008,
        LVM_DELETEALLITEMS = 0x1009,
        LVM_SETITEMTEXTA = 0x102E,
        LVM_SORTITEMS = 0x1030,
        LVM_INSERTITEMW = 0x104D,
        /// <summary>
        /// LVM_SORTITEMSEX differs from LVM_SORTITEMS in handing the comparison callback item
        /// indexes instead of item data.
        /// </summary>
        LVM_SORTITEMSEX = 0x1051,
        LVM_SETITEMTEXTW = 0x1074
    }

    /// <summary>
    /// 窗口消息（与Win32Messages相同，作为int常量）
    /// </summary>
    class Win32Message
    {
        public const int WM_PAINT = (int)Win32Messages.WM_PAINT;
        public const int LVM_INSERTITEMA = (int)Win32Messages.LVM_INSERTITEMA;
        public const int LVM_DELETEITEM = (int)Win32Messages.LVM_DELETEITEM;
        public const int LVM_DELETEALLITEMS = (int)Win32Messages.LVM_DELETEALLITEMS;
        public const int LVM_SETITEMTEXTA = (int)Win32Messages.LVM_SETITEMTEXTA;
        public const int LVM_SORTITEMS = (int)Win32Messages.LVM_SORTITEMS;
        public const int LVM_INSERTITEMW = (int)Win32Messages.LVM_INSERTITEMW;
        public const int LVM_SORTITEMSEX = (int)Win32Messages.LVM_SORTITEMSEX;
        public const int LVM_SETITEMTEXTW = (int)Win32Messages.LVM_SETITEMTEXTW;
    }

    /// <summary>
    /// 窗口样式
    /// </summary>
    enum WindowStyles : uint
    {
        /// <summary>
        /// Style bits are tested against a window's style value to tell whether its horizontal or
        /// vertical scroll bar is present.
        /// </summary>
        WS_HSCROLL = 0x00100000,
        WS_VSCROLL = 0x00200000
    }
}
