/*
 * Event arguments that carry one untyped value, given to the constructor or set later, which a
 * handler has to cast back to its real type.
 */
using System;

namespace FF14TextReader {
	/// <summary>
	/// 任意の値を1つ運ぶイベント引数
	/// </summary>
	public class GenericEventArgs : EventArgs {

		public object Value { get; set; }

		public GenericEventArgs() {
		}

		public GenericEventArgs(object value) {
			this.Value = value;
		}
	}
}
