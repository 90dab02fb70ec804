using System;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

namespace FF14TextReader {
	/// <summary>
	/// Entry point: enables DPI awareness, sends UI-thread and unhandled exceptions to one handler
	/// that writes a report file and exits, then runs MainForm on an STA thread.
	/// </summary>
	static class Program {

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetProcessDPIAware();

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
		static void Main() {
            // This is called before any window is created, so Windows does not bitmap-scale the
            // forms.
            SetProcessDPIAware();

			System.Windows.Forms.Application.ThreadException += Application_ThreadException;
			AppDomain.CurrentDomain.UnhandledException += Application_UnhandledException;

			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			System.Windows.Forms.Application.Run(new MainForm());
		}

		public static void Application_ThreadException(object sender , System.Threading.ThreadExceptionEventArgs e) {
            PerformException(e.Exception);
		}

		public static void Application_UnhandledException(object sender , UnhandledExceptionEventArgs e) {

			// ExceptionObject is typed as object, so if it is not an Exception nothing is written
			// and Exit is not called.
			Exception ex=e.ExceptionObject as Exception;
			if(ex!=null) {
				PerformException(ex);
			}
		}

		/// <summary>
		/// The file name carries a timestamp down to the second, so two failures within the same
		/// second overwrite one report. Any error while writing is swallowed so that Exit still
		/// runs.
		/// </summary>
		public static void PerformException(Exception ex) {
			string now=DateTime.Now.ToString( "yyyyMMddHHmmss" );
			string fileName="exception_"+now+".txt";
			try {
				using(System.IO.StreamWriter sw=new System.IO.StreamWriter( fileName , false , System.Text.Encoding.GetEncoding( "Shift_JIS" ) )) {
					sw.WriteLine( "Date: "+now );
					sw.WriteLine( "Message: "+ex.Message );
					sw.WriteLine( "StackTrace: " );
					sw.WriteLine( ex.StackTrace );
					sw.Flush();
				}
			} catch(System.Exception) {
				// ignore
			}
			System.Windows.Forms.Application.Exit();
		}

	}
}
