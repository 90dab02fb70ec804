/*
 * Holds one Process reference in a settable property.
 */
using System.Diagnostics;

namespace FF14TextReader {
	public class ProcessData {

		public Process Process { get; set; }
	}
}
