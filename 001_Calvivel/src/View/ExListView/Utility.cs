/*
 * Shared helpers for the ExListView classes: a cached lookup of the Windows version used to adjust
 * pixel offsets, a reverse lookup from a window message number to its Win32Messages name, and
 * shortening of text with "..." so it fits a given width. The OS ID is worked out on the first
 * GetOS call and stored in a static field for every later call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Calvivel.View.ExListView
{
    class Utility
    {
        #region "プロパティ"

        /// <summary>
        /// OS_NOTCHECKED until the first GetOS call, which replaces it for good.
        /// </summary>
        private static int OS_VER = Consts.OS_NOTCHECKED;

        private static string ELLIPSED_MARK = "...";

        #endregion

        #region "public メソッド"

        /// <summary>
        /// OS(VERSION)取得
        /// </summary>
        /// <returns>OS ID</returns>
        public static int GetOS()
        {
            // The result is set to OS_UNKNOWN before matching, so a version outside the table,
            // such as NT 6.2, stays unknown and detection is not repeated. Example: Win32NT 5.1
            // gives OS_WINXP and 6.1 gives OS_WIN7.
            if (Consts.OS_NOTCHECKED == OS_VER)
            {
                OperatingSystem osInfo = Environment.OSVersion;
                OS_VER = Consts.OS_UNKNOWN;
                switch (osInfo.Platform)
                {
                    case PlatformID.Win32Windows:
                        if (4 == osInfo.Version.Major)
                        {
                            switch (osInfo.Version.Minor)
                            {
                                case 0:
                                    OS_VER = Consts.OS_WIN95;
                                    break;
                                case 10:
                                    OS_VER = Consts.OS_WIN98;
                                    break;
                                case 90:
                                    OS_VER = Consts.OS_WINME;
                                    break;
                            }
                        }
                        break;
                    case PlatformID.Win32NT:
                        if (4 == osInfo.Version.Major)
                        {
                            OS_VER = Consts.OS_WINNT;
                        }
                        else if (5 == osInfo.Version.Major)
                        {
                            switch (osInfo.Version.Minor)
                            {
                                case 0:
                                    OS_VER = Consts.OS_WIN2K;
                                    break;
                                case 1:
                                    OS_VER = Consts.OS_WINXP;
                                    break;
                                case 2:
                                    OS_VER = Consts.OS_WINSVR_2003;
                                    break;
                            }
                        }
                        else if (6 == osInfo.Version.Major)
                        {
                            switch (osInfo.Version.Minor)
                            {
                                case 0:
                                    OS_VER = Consts.OS_WINVISTA;
                                    break;
                                case 1:
                                    OS_VER = Consts.OS_WIN7;
                                    break;    
                            }
                        }
                        break;
                }
            }

            return OS_VER;
        }

        /// <summary>
        /// Searches the Win32Messages values in order and returns the name of the first one equal
        /// to m.Msg, or an empty string when none matches.
        /// </summary>
        public static string GetWindowMessage(Message m)
        {
            Array arrayWindowMessage = Enum.GetValues(typeof(Win32Messages));
            string[] nameWindowMessage = Enum.GetNames(typeof(Win32Messages));

            string mn = "";
            for (int i = 0; i < arrayWindowMessage.Length; i++)
            {
                if ((int)arrayWindowMessage.GetValue(i) == m.Msg)
                {
                    mn = nameWindowMessage[i];
                    break;
                }
            }

            return mn;
        }

        /// <summary>
        /// Measures the whole text first and returns it unchanged if it fits; otherwise it drops
        /// one character at a time, appends "...", and measures each new candidate. Example: if
        /// "ABCDEFG" is too wide, it tries "ABCDEF...", then "ABCDE...", and so on. The loop stops
        /// when range reaches 1 and returns that candidate without measuring it. So the shortest
        /// result is the first character plus "...", even if that is still too wide, and a
        /// one-character text that does not fit becomes "...".
        /// </summary>
        public static string GetEllipsedText(
                string text,
                Graphics g,
                Font f,
                RectangleF bound
                            )
        {
            string result = text;

            int range = text.Length;
            do
            {
                SizeF size = g.MeasureString(result, f);
                if (size.Width <= bound.Width)
                {
                    break;
                }

                range -= 1;

                result = text.Substring(0, range) + ELLIPSED_MARK;
            } while (1 < range);

            return result;
        }

        #endregion
    }
}
