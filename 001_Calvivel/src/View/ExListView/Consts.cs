namespace Calvivel.View.ExListView
{
    /// <summary>
    /// These numbers are compared with the value from Utility.GetOS, so they must stay the same as
    /// that method's returns.
    /// </summary>
    class Consts
    {
        /// <summary>
        /// 标题列状态：正常
        /// </summary>
        public static int HEADER_STATE_NORMAL = 0;
        /// <summary>
        /// 标题列状态：鼠标移动中
        /// </summary>
        public static int HEADER_STATE_HOVER = 1;
        /// <summary>
        /// 标题列状态：鼠标按下中
        /// </summary>
        public static int HEADER_STATE_PRESSED = 2;

        /// <summary>
        /// 操作系统版本号：未检测过
        /// </summary>
        public static int OS_NOTCHECKED = 0;
        /// <summary>
        /// 操作系统版本号：未知
        /// </summary>
        public static int OS_UNKNOWN = 1;
        /// <summary>
        /// 操作系统版本号：Windows95
        /// </summary>
        public static int OS_WIN95 = 2;
        /// <summary>
        /// 操作系统版本号：Windows98
        /// </summary>
        public static int OS_WIN98 = 3;
        /// <summary>
        /// 操作系统版本号：WindowzME
        /// </summary>
        public static int OS_WINME = 4;
        /// <summary>
        /// 操作系统版本号：WindowsNT
        /// </summary>
        public static int OS_WINNT = 5;
        /// <summary>
        /// 操作系统版本号：Windows2000
        /// </summary>
        public static int OS_WIN2K = 6;
        /// <summary>
        /// 操作系统版本号：WindowsXP
        /// </summary>
        public static int OS_WINXP = 7;
        /// <summary>
        /// 操作系统版本号：Windows2003
        /// </summary>
        public static int OS_WINSVR_2003 = 8;
        /// <summary>
        /// 操作系统版本号：Windows Vista
        /// </summary>
        public static int OS_WINVISTA = 9;
        /// <summary>
        /// 操作系统版本号：Windows7
        /// </summary>
        public static int OS_WIN7 = 10;
    }
}
