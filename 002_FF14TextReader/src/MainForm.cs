/*
 * Main window. The constructor loads settings from data/config.xml and builds a two-entry menu.
 * Load restores the window position and size and starts a MonsterMonitor. Closing stops the
 * monitor, records the window rectangle, and saves the settings. The menu entries open the movie
 * viewer dialog and the process ID dialog, and the chosen process ID is kept between openings.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FF14TextReader {
	/// <summary>
	/// メインウインドウ。設定を読み込み、動画再生とプロセスID選択を開きます。
	/// </summary>
	public class MainForm : Form {

		public Configure Config { get; set; }

		/// <summary>
		/// プロセスID選択で最後に選ばれたPID（-1は自動選択）
		/// </summary>
		private int pid = -1;

		private MonsterMonitor monsterMonitor;

		private MenuStrip menuMain;

		private ToolStripMenuItem tsmiMoviePlayer;

		private ToolStripMenuItem tsmiSelectPID;

		public MainForm() {
			// データフォルダが無ければ作り、設定が無ければ既定値で書き出させる
			Directory.CreateDirectory("data");
			this.Config = Calvivel.Lib.Configure.AbstractConfigure.LoadXMLConfigure<Configure>("data/config.xml");
			InitializeComponent();
		}

		private void MainForm_Load(object sender, EventArgs e) {
			Utility.RestoreWindowRect(this, this.Config.RectMainWindow, true);
			this.monsterMonitor = new MonsterMonitor(100);
			this.monsterMonitor.Initialize();
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
			this.monsterMonitor.EndMonitor();
			// Only a normal window's bounds are stored, so closing while minimized or maximized
			// keeps the last saved rectangle.
			if(FormWindowState.Normal == this.WindowState) {
				this.Config.RectMainWindow = Utility.WindowRectToString(this);
			}
			this.Config.SaveXMLConfigure();
		}

		private void tsmiMoviePlayer_Click(object sender, EventArgs e) {
			using(MovieViewerDialog dialog = new MovieViewerDialog(this)) {
				dialog.ShowDialog(this);
			}
		}

		private void tsmiSelectPID_Click(object sender, EventArgs e) {
			using(PIDSelectDialog dialog = new PIDSelectDialog()) {
				// The dialog opens with the previous choice, -1 the first time, and a cancelled
				// dialog leaves the stored value unchanged.
				dialog.PID = this.pid;
				if(DialogResult.OK == dialog.ShowDialog(this)) {
					this.pid = dialog.PID;
				}
			}
		}

		private void InitializeComponent() {
			this.menuMain = new MenuStrip();
			this.tsmiMoviePlayer = new ToolStripMenuItem();
			this.tsmiSelectPID = new ToolStripMenuItem();
			this.menuMain.SuspendLayout();
			this.SuspendLayout();
			this.menuMain.Items.AddRange(new ToolStripItem[] { this.tsmiMoviePlayer, this.tsmiSelectPID });
			this.menuMain.Name = "menuMain";
			this.tsmiMoviePlayer.Name = "tsmiMoviePlayer";
			this.tsmiMoviePlayer.Text = "動画再生(&M)";
			this.tsmiMoviePlayer.Click += new EventHandler(this.tsmiMoviePlayer_Click);
			this.tsmiSelectPID.Name = "tsmiSelectPID";
			this.tsmiSelectPID.Text = "プロセスID選択(&P)";
			this.tsmiSelectPID.Click += new EventHandler(this.tsmiSelectPID_Click);
			this.ClientSize = new System.Drawing.Size(400, 200);
			this.Controls.Add(this.menuMain);
			this.MainMenuStrip = this.menuMain;
			this.Name = "MainForm";
			this.Text = "FF14TextReader";
			this.Load += new EventHandler(this.MainForm_Load);
			this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
			this.menuMain.ResumeLayout(false);
			this.menuMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
