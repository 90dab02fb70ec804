/*
 * Two tables keyed by a chat LogType1 code give that code's filter name and its text colour. Both
 * tables use the same keys, 10 to 24 and 28 to 30, so codes 25 to 27 and any other value are
 * absent from both. Reading an absent key through the indexer throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Drawing;

namespace FF14TextReader {
	/// <summary>
	/// Several codes share one name and colour: 12 and 13 are Tell, 16 to 23 are eight LinkShell
	/// codes, and 28 and 29 are Emote.
	/// </summary>
	public static class Consts {

		/// <summary>
		/// チャットのLogType1 → Configure.LogTypeFilterの "chat" に続く名前
		/// </summary>
		public static readonly Dictionary<short, string> LOGID_TYPENAME_MAP = new Dictionary<short, string>() {
			{ 10, "Say" },
			{ 11, "Shout" },
			{ 12, "Tell" },
			{ 13, "Tell" },
			{ 14, "Party" },
			{ 15, "Alliance" },
			{ 16, "LinkShell" },
			{ 17, "LinkShell" },
			{ 18, "LinkShell" },
			{ 19, "LinkShell" },
			{ 20, "LinkShell" },
			{ 21, "LinkShell" },
			{ 22, "LinkShell" },
			{ 23, "LinkShell" },
			{ 24, "FreeCompany" },
			{ 28, "Emote" },
			{ 29, "Emote" },
			{ 30, "Yell" },
		};

		/// <summary>
		/// チャットのLogType1ごとの文字色
		/// </summary>
		public static readonly Dictionary<short, Color> CHAT_COLOR_MAP = new Dictionary<short, Color>() {
			{ 10, Color.FromArgb(247, 247, 247) },
			{ 11, Color.FromArgb(255, 166, 102) },
			{ 12, Color.FromArgb(255, 184, 222) },
			{ 13, Color.FromArgb(255, 184, 222) },
			{ 14, Color.FromArgb(102, 229, 255) },
			{ 15, Color.FromArgb(255, 127, 0) },
			{ 16, Color.FromArgb(212, 255, 125) },
			{ 17, Color.FromArgb(212, 255, 125) },
			{ 18, Color.FromArgb(212, 255, 125) },
			{ 19, Color.FromArgb(212, 255, 125) },
			{ 20, Color.FromArgb(212, 255, 125) },
			{ 21, Color.FromArgb(212, 255, 125) },
			{ 22, Color.FromArgb(212, 255, 125) },
			{ 23, Color.FromArgb(212, 255, 125) },
			{ 24, Color.FromArgb(171, 219, 229) },
			{ 28, Color.FromArgb(186, 255, 240) },
			{ 29, Color.FromArgb(186, 255, 240) },
			{ 30, Color.FromArgb(255, 255, 0) },
		};
	}
}
