/*
 * Holds one movie list entry: its file names, folder, Id, format and first-frame time. ToString
 * returns Id, so controls that display these objects directly show the Id.
 */
using System;

namespace FF14TextReader {
	/// <summary>
	/// 動画リストの1件（&lt;Id&gt;_log.dat と &lt;Id&gt;.mp4 の組）
	/// </summary>
	public class MovieData {

		public string LogFile { get; set; }
		public string MovieFile { get; set; }
		public string Directory { get; set; }
		public string Id { get; set; }
		public bool IsTmp { get; set; }
		public int MovieFormat { get; set; }
		public DateTime FirstFrameDateTime { get; set; }

		/// <summary>
		/// リストにはIdを表示する
		/// </summary>
		public override string ToString() {
			return this.Id;
		}
	}
}
