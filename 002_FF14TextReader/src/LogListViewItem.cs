/*
 * Holds the fields of one log line, plus a ListViewItem kept with it so the same display item can
 * be handed out again instead of being rebuilt.
 */
using System.Windows.Forms;

namespace FF14TextReader {
	/// <summary>
	/// ログ1行分のデータ
	/// </summary>
	public class LogListViewItem {

		public long EpochTime { get; set; }
		public long CaptureTimeTicks { get; set; }
		public short LogType0 { get; set; }
		public short LogType1 { get; set; }
		public string Name { get; set; }
		public string Message { get; set; }

		/// <summary>
		/// 仮想リスト表示用に一度だけ作られるListViewItem
		/// </summary>
		public ListViewItem LVItem { get; set; }
	}
}
