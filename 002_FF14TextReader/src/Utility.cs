/*
 * Static helpers. The screen's DPI ratio is computed once when the class is first used. A window's
 * bounds are written as "x,y,width,height" and read back from that text. A UTF-8 tab-separated
 * file is split into arrays of fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace FF14TextReader {
	public static class Utility {

		/// <summary>
		/// 画面のDPI / 96（100%なら1.0）
		/// </summary>
		public static readonly double DPI_RATE_X = GetDpiRateX();

		private static double GetDpiRateX() {
			// Graphics from a null window handle is the screen's, so at 144 DPI this gives 144 /
			// 96 = 1.5.
			using(Graphics g = Graphics.FromHwnd(IntPtr.Zero)) {
				return g.DpiX / 96.0;
			}
		}

		/// <summary>
		/// "x,y,width,height" 形式のウインドウ位置を復元します。空や不正な値なら何もしません。
		/// isRestoreSize が false なら位置だけを復元します。
		/// </summary>
		public static void RestoreWindowRect(Form form, string rect, bool isRestoreSize) {
			// Null is read as "", whose Split yields one element, so the length check fails and
			// the method returns without changing the form.
			string[] values = (rect ?? "").Split(',');
			int x, y, w, h;
			if(values.Length != 4
				|| !int.TryParse(values[0], out x) || !int.TryParse(values[1], out y)
				|| !int.TryParse(values[2], out w) || !int.TryParse(values[3], out h)) {
				return;
			}
			// Manual start position keeps the assigned Location from being replaced by the default
			// placement when the form is shown.
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(x, y);
			if(isRestoreSize) {
				form.Size = new Size(w, h);
			}
		}

		/// <summary>
		/// RestoreWindowRect で読める "x,y,width,height" 形式にします
		/// </summary>
		public static string WindowRectToString(Form form) {
			Rectangle r = form.Bounds;
			// A window at (100, 50) sized 800 by 600 gives "100,50,800,600", and negative
			// coordinates such as "-8" parse back unchanged.
			return r.X + "," + r.Y + "," + r.Width + "," + r.Height;
		}

		/// <summary>
		/// UTF-8のタブ区切りファイルを行ごとに分割します（空の項目も残す）
		/// </summary>
		public static List<string[]> LoadTSVByArray(string path) {
			List<string[]> result = new List<string[]>();
			// ReadAllLines reads the whole file at once and throws if it is missing.
			foreach(string line in File.ReadAllLines(path, Encoding.UTF8)) {
				// Split keeps empty fields: "a\t\tb" gives three items with "" in the middle, and
				// an empty line gives one "".
				result.Add(line.Split('\t'));
			}
			return result;
		}
	}
}
