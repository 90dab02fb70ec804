/*
 * Event arguments for a PictureButton press. Count, Elapsed and Location have private setters, so
 * the constructor is the only place they are set and the object cannot change afterwards.
 */
using System;
using System.Drawing;

namespace FF14TextReader {
	/// <summary>
	/// PictureButtonの押下イベント引数
	/// </summary>
	public class PictureButtonEventArgs : EventArgs {

		/// <summary>押下回数（連続押下で2以降）</summary>
		public int Count { get; private set; }

		/// <summary>押下されてから経過した時間</summary>
		public TimeSpan Elapsed { get; private set; }

		public Point Location { get; private set; }

		public PictureButtonEventArgs(int count, TimeSpan elapsed, Point location) {
			this.Count = count;
			this.Elapsed = elapsed;
			this.Location = location;
		}
	}
}
