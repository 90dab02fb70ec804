using System;
using System.Collections.Generic;
using System.Timers;

namespace FF14TextReader {
	/// <summary>
	/// Base for polling monitors: a timer calls AnalyzeMemory only while MemoryMonitor.Instance
	/// reports MONITORING.
	/// </summary>
	public abstract class AbstractMonitorBase {

		protected double timerInterval = 100;

		protected System.Timers.Timer monitorTimer;

		/// <summary>
		/// Cleared by EndMonitor, so a pass still running then does not start the timer again.
		/// </summary>
		private bool isMonitoring;

		public event EventHandler<GenericEventArgs> UpdateData;

		public AbstractMonitorBase() {

		}

        public void Initialize() {
            this.monitorTimer = new System.Timers.Timer();
            this.monitorTimer.Interval = this.timerInterval;
            this.monitorTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.monitorTimer_Elapsed);
            this.isMonitoring = true;
            this.monitorTimer.Enabled = true;
        }

        void monitorTimer_Elapsed(object sender, ElapsedEventArgs e) {

			// The timer is disabled while a pass runs so a slow AnalyzeMemory never overlaps the
			// next tick; it is re-enabled at the end unless EndMonitor was called meanwhile.
			this.monitorTimer.Enabled = false;

			if(MemoryMonitor.Instance.Status == MemoryMonitor.MonitoringStatus.MONITORING) {

                try {
					
					// Exceptions are only written to the console so one failed pass does not stop
					// polling.
					AnalyzeMemory();

                } catch(Exception ex) {
                    Console.WriteLine(ex);
                }

			}
			// Re-reading timerInterval lets a subclass change the poll period between passes.
			lock(this.monitorTimer) {
				this.monitorTimer.Interval = this.timerInterval;
				this.monitorTimer.Enabled = this.isMonitoring;
			}
		}

		protected abstract void AnalyzeMemory();

		public void EndMonitor() {
			lock(this.monitorTimer) {
				this.isMonitoring = false;
				this.monitorTimer.Enabled = false;
			}
		}

		/// <summary>
		/// Raises UpdateData with the data type and payload packed as a KeyValuePair in
		/// GenericEventArgs.Value; nothing is sent when no handler is attached.
		/// </summary>
		protected void OnUpdateData(object sender, MemoryMonitor.MemoryDataType dataType, object obj) {
			if(this.UpdateData != null) {
				var kvp = new KeyValuePair<MemoryMonitor.MemoryDataType, object>(dataType, obj);
				this.UpdateData(sender, new GenericEventArgs() { Value = kvp });
			}
		}

	}
}
