/*
 * A single shared instance holds whether memory monitoring is running, and Status starts as STOP,
 * the enum's zero value.
 */
namespace FF14TextReader {
	/// <summary>
	/// ゲームのメモリ監視状態（AbstractMonitorBaseが参照する）
	/// </summary>
	public class MemoryMonitor {

		public enum MonitoringStatus {
			STOP,
			MONITORING
		}

		public enum MemoryDataType {
			MONSTER
		}

		public static readonly MemoryMonitor Instance = new MemoryMonitor();

		public MonitoringStatus Status { get; set; }
	}
}
