/*
 * Holds log filter criteria (a text, a numeric log type and a detail string). Reset sets them to
 * empty or 0.
 */
using System.Windows.Forms;

namespace FF14TextReader
{
    public class LogFilter
    {
        public string Text { get; set; }
        public int LogType { get; set; }
        public string LogTypeDetail { get; set; }

        public void Reset()
        {
            this.Text = "";
            this.LogType = 0;
            this.LogTypeDetail = "";
        }
    }
}
