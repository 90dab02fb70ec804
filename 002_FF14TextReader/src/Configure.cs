/*
 * Defines the settings object for recording, hotkeys, ShadowPlay, the log filter and window
 * layout, as plain public properties on top of a base configure class. The constructor calls
 * SetDefault, so every new instance starts fully populated before any stored values replace its
 * properties. SetDefault also has side effects: it generates a new APUID and creates the temporary
 * and stored movie folders under the current working directory if they are missing.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace FF14TextReader {
	public class Configure : Calvivel.Lib.Configure.AbstractConfigure {

        public string APUID { get; set; }
        public bool IsCheckUpdateOnStart { get; set; }
        public string AlreadyCheckVersion { get; set; }
        public int FF14GameMode { get; set; }

        public bool IsAutoRec { get; set; }
		public bool IsShowRecLog { get; set; }
		public bool IsRecStartOnLog { get; set; }
		public bool IsRecEndOnLog { get; set; }
		public string RecStartKeywordList { get; set; }
		public string RecEndKeywordList { get; set; }
		public bool IsRecEndOnNoDamage { get; set; }
		public int RecEndNoDamageInterval { get; set; }
		public int TmpMovieCount { get; set; }
		public string DirTmpMovie { get; set; }
		public string DirStoreMovie { get; set; }
		public string PathFFMpeg { get; set; }
        public int MovieFormat { get; set; }
        public int MovieFPS { get; set; }
		public int MovieSize { get; set; }
        public int MovieBitrate { get; set; }
        public int MaxRecTime { get; set; }
        public string MovieEncoder { get; set; }
		public string MovieVideoSource { get; set; }
		public string MovieAudioSource { get; set; }
		public bool IsShowFFMpegLog { get; set; }

		public bool IsActiveAutoRecHotKey { get; set; }
		public bool IsAutoRecHotKeyCTRL { get; set; }
		public bool IsAutoRecHotKeySHIFT { get; set; }
		public bool IsAutoRecHotKeyALT { get; set; }
		public string AutoRecHotKeyBase { get; set; }

		public bool IsActiveRecStartStopHotKey { get; set; }
		public bool IsRecStartStopHotKeyCTRL { get; set; }
		public bool IsRecStartStopHotKeySHIFT { get; set; }
		public bool IsRecStartStopHotKeyALT { get; set; }
		public string RecStartStopHotKeyBase { get; set; }

		public bool IsActiveShowListHotKey { get; set; }
		public bool IsShowListHotKeyCTRL { get; set; }
		public bool IsShowListHotKeySHIFT { get; set; }
		public bool IsShowListHotKeyALT { get; set; }
		public string ShowListHotKeyBase { get; set; }

		public bool IsUseShadowPlay { get; set; }
		public string PathShadowPlayRecDir { get; set; }
		public bool IsShadowPlayHotKeyCTRL { get; set; }
		public bool IsShadowPlayHotKeySHIFT { get; set; }
		public bool IsShadowPlayHotKeyALT { get; set; }
		public string ShadowPlayHotKeyBase { get; set; }

		public decimal ShadowPlayRagTimeSec { get; set; }

		public int MovieListOpenSpllitterDistance { get; set; }

		public string LogTypeFilter { get; set; }

		// ウインドウ位置
		public string RectMainWindow { get; set; }
		public int MainWindowOpenWidth { get; set; }
		public int MainWindowOpenHeight { get; set; }
		public string RectMoviePlayerWindow { get; set; }
		public int SplitterMoviePlayerMovieLog { get; set; }
		public string RectMovieSelectorWindow { get; set; }

		public bool IsShowHistory { get; set; }
		public bool IsVersion_0_0_2_0 { get; set; }

		/// <summary>
		/// Because defaults are applied here, any property that is later left unassigned keeps its
		/// SetDefault value rather than the type's zero or null.
		/// </summary>
		public Configure() {
			SetDefault();
		}

		/// <summary>
		/// Besides assigning values, this checks and creates two folders on disk, so even resetting
		/// to defaults touches the file system.
		/// </summary>
		public override void SetDefault() {

			// This is a relative path, so it resolves against the process's current directory, the
			// same base used for the movie folders below.
			this.FilePath = "data/config.xml";

            // A fresh GUID is generated on every call, so each new instance or reset gets a
            // different APUID unless a stored value replaces it.
            this.APUID = System.Guid.NewGuid().ToString();
			this.AlreadyCheckVersion = "";
			this.IsCheckUpdateOnStart = true;
			this.FF14GameMode = 0;

            this.IsShowRecLog = true;
            this.IsAutoRec = true;
            this.IsRecStartOnLog = true;
            this.IsRecEndOnLog = true;

            // Each keyword default is two phrases joined by '|', the same separator used in both
            // the start and end lists.
            this.RecStartKeywordList = "【録画開始】|封鎖まであと15秒";
            this.RecEndKeywordList = "【録画終了】|封鎖が解かれた";

            this.IsRecEndOnNoDamage = true;
            this.RecEndNoDamageInterval = 50;

            // This is the working directory, not necessarily the folder holding the executable.
            // The trailing backslash is added so plain concatenation forms a path, e.g. "C:\app"
            // becomes "C:\app\tmp_movie".
            string appDir = System.Environment.CurrentDirectory;
            if(!appDir.EndsWith("\\")) {
                appDir += "\\";
            }
            this.TmpMovieCount = 5;
            this.DirTmpMovie = appDir + "tmp_movie";
            this.DirStoreMovie = appDir + "store_movie";

            // CreateDirectory runs only when the folder is missing, so existing folders and their
            // contents are left as they are.
            if(!Directory.Exists(this.DirTmpMovie)) {
                Directory.CreateDirectory(this.DirTmpMovie);
            }

            if(!Directory.Exists(this.DirStoreMovie)) {
                Directory.CreateDirectory(this.DirStoreMovie);
            }

            this.PathFFMpeg = "";

            this.MovieFormat = 0;
            this.MovieFPS = 1;
			this.MovieSize = 1;
            this.MovieBitrate = 1;
            this.IsShowFFMpegLog = false;

            this.MaxRecTime = 20;

            this.MovieEncoder = "";
			this.MovieVideoSource = "gdigrab";
			this.MovieAudioSource = "none";

			this.IsAutoRecHotKeyCTRL = true;
			this.IsAutoRecHotKeySHIFT = true;
			this.IsAutoRecHotKeyALT = false;
			this.AutoRecHotKeyBase = "A";

			this.IsRecStartStopHotKeyCTRL = true;
			this.IsRecStartStopHotKeySHIFT = true;
			this.IsRecStartStopHotKeyALT = false;
			this.RecStartStopHotKeyBase = "R";

			this.IsShowListHotKeyCTRL = true;
			this.IsShowListHotKeySHIFT = true;
			this.IsShowListHotKeyALT = false;
			this.ShowListHotKeyBase = "L";

			this.IsUseShadowPlay = false;
			this.PathShadowPlayRecDir = "";

			this.IsShadowPlayHotKeyCTRL = false;
			this.IsShadowPlayHotKeySHIFT = false;
			this.IsShadowPlayHotKeyALT = true;
			this.ShadowPlayHotKeyBase = "F9";

			this.ShadowPlayRagTimeSec = 3m;

			this.MovieListOpenSpllitterDistance = 0;

			// The default filter is one comma-separated string naming every log type, so all types
			// start enabled.
			this.LogTypeFilter = "attack,heal,action,chat,chatSay,chatYell,chatShout,chatTell,chatParty,chatAlliance,chatEmote,chatFreeCompany,chatLinkShell";

			this.RectMainWindow = "";

			this.MainWindowOpenWidth = 0;
			this.MainWindowOpenHeight = 0;

			this.RectMoviePlayerWindow = "";
			this.SplitterMoviePlayerMovieLog = 460;

			this.RectMovieSelectorWindow = "";

			this.IsShowHistory = true;
			this.IsVersion_0_0_2_0 = false;
		}
	}
}
