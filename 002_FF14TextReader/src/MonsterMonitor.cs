/*
 * Monster monitor whose AnalyzeMemory is empty, so each timer pass only re-arms the base timer at
 * the interval set by the constructor.
 */
using System.Collections.Generic;

namespace FF14TextReader {
    /// <summary>
    /// モニター（モンスター）
    /// </summary>
    public class MonsterMonitor : AbstractMonitorBase {

        public bool IsForceDebug0  { get; set; }

        List<byte> testData = new List<byte>();

        public MonsterMonitor(double timerInterval) {
            this.IsForceDebug0 = false;
            this.timerInterval = timerInterval;
        }

        protected override void AnalyzeMemory() {

        }
    }
}
