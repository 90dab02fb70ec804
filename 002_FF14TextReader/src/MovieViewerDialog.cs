/*
 * Plays a recorded movie beside its captured log and keeps the two in step. The movie list is
 * built from pairs of NAME_log.dat and NAME.mp4 files in a temporary or a stored folder, and both
 * folders are watched for changes. Picking a movie reads the log's trailing metadata line and its
 * rows, then opens the file in an MFMoviePlayer that reports state changes back as window
 * messages. Those messages drive UpdateUI, which enables controls and starts a 66 ms timer that
 * turns the playback position into a real-time tick and selects the matching log row. The log view
 * is virtual, backed by a filtered copy of the parsed rows, and isForce is set around programmatic
 * control changes so their change handlers return early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;
using TagLib;
using File = System.IO.File;
using Timer = System.Timers.Timer;
using TextBox = System.Windows.Forms.TextBox;

namespace FF14TextReader
{
	/// <summary>
	/// UI state is only touched on the UI thread: the timer, folder-watcher and player-rate
	/// callbacks hand their work to Invoke.
	/// </summary>
	public class MovieViewerDialog : Form
	{
		/// <summary>
		/// Window message numbers. The player reports state through WM_APP_NOTIFY and WM_APP_ERROR,
		/// which WndProc matches.
		/// </summary>
		private const int WM_PAINT = 15;

		private const int WM_SIZE = 5;

		private const int WM_ERASEBKGND = 20;

		private const int WM_CHAR = 258;

		private const int WM_SETCURSOR = 32;

		private const int WM_APP = 32768;

		private const int WM_APP_NOTIFY = 32769;

		private const int WM_APP_ERROR = 32770;

		/// <summary>
		/// Rows scanned ahead of the current selection by SelectLogLineByTime before it falls back
		/// to a binary search over the whole view.
		/// </summary>
		private const int LOG_SEARCH_FORWARD_COUNT = 100;

		private MainForm mainForm;

		/// <summary>
		/// Every row parsed from the current log file, in file order; rebuilt by LoadLogs.
		/// </summary>
		private List<LogListViewItem> logs = new List<LogListViewItem>();

		/// <summary>
		/// Rows of logs that pass the current filter; the virtual list view reads from this list by
		/// index, so VirtualListSize must be set to its count after each rebuild.
		/// </summary>
		private List<LogListViewItem> logsForView = new List<LogListViewItem>();

		private FileSystemWatcher watcherTmp;

		private FileSystemWatcher watcherStore;

		/// <summary>
		/// Set while the code itself changes controls, so the CheckedChanged, TextChanged,
		/// SelectedIndexChanged, SplitterMoved and list-refresh handlers that check it return
		/// early.
		/// </summary>
		private bool isForce;

		/// <summary>
		/// Shared comparer for filter and search matching, using the culture current when the form
		/// is created.
		/// </summary>
		private CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;

		private LogFilter filter = new LogFilter();

		private MovieData currentMovie;

		private MovieMetaData currentMovieMetaData;

		/// <summary>
		/// Real-time tick the log selection was last synced to; SelectLogLineByTime skips work when
		/// it is unchanged and scans forward only when the new time is later. Reset to 0 for each
		/// new movie.
		/// </summary>
		private long logTopTime;

		private Timer movieTimer;

		private MFMoviePlayer player;

		/// <summary>
		/// Step for each fast-forward or rewind scrub, in the player's 100-nanosecond units; set in
		/// SetMovieAttributes.
		/// </summary>
		private long fastScrubTick;

		private bool isRepaintVideo = true;

		/// <summary>
		/// Whether the movie list pane is expanded; toggled by btnListToggle.
		/// </summary>
		private bool isOpenMovieList = true;

		private IContainer components;

		private SplitContainer spMain;

		private SplitContainer spMovie;

		private SplitContainer spLog;

		private TextBox tbSearch;

		private TextBox tbFilter;

		private Label label2;

		private Label label1;

		private ExListView lvLog;

		private ColumnHeader columnHeader1;

		private ColumnHeader columnHeader2;

		private Label lbPlayTime;

		private PictureButton pbMovieFastForwardScrub;

		private PictureButton pbMoviePlay;

		private PictureButton pbMoviePause;

		private PictureButton pbMovieFastRewindScrub;

		private Panel mfPlayerPanel;

		private SeekBar movieSeekBar;

		private TableLayoutPanel tableLayoutPanel1;

		private Panel panel1;

		private PictureButton pbMovieSpeedDown;

		private Label lbRate;

		private PictureButton pbMovieSpeedUp;

		private Button btnSearchNext;

		private Button btnSearchPrev;

		private ComboBox cbLogType;

		private ToolTip movieToolTip;

		private SplitContainer logListSplitter;

		private SplitContainer movieListSplitter;

		private Label label3;

		private ListBox lbMovieList;

		private Button btnListToggle;

		private RadioButton radMovieStoreList;

		private RadioButton radMovieTmpList;

		private ContextMenuStrip cmMovieSelector;

		private ToolStripMenuItem tsmiPlay;

		private ToolStripMenuItem tsmiStore;

		private ToolStripMenuItem tsmiDelete;

		/// <summary>
		/// Controls start disabled and cleared; the player is not created until Load, when the
		/// window handle exists.
		/// </summary>
		public MovieViewerDialog(MainForm mainForm)
		{
			InitializeComponent();
			InitializeDPI();
			this.mainForm = mainForm;
			ResetMovieController();
		}

		private void InitializeDPI()
		{
			isForce = true;
			// The controller panel below the video keeps 64 logical pixels scaled by DPI, and the
			// search panel above the log keeps 64 as well; isForce keeps handlers from reacting to
			// these changes.
			spMovie.SplitterDistance = spMovie.Height - (int)(64.0 * Utility.DPI_RATE_X);
			spLog.SplitterDistance = (int)(64.0 * Utility.DPI_RATE_X);
			isForce = false;
		}

		private void MovieViewerDialog_Load(object sender, EventArgs e)
		{
			isForce = true;
			// Restores the saved window bounds; isForce keeps splitter and list handlers from
			// acting on the resulting resize.
			Utility.RestoreWindowRect(this, mainForm.Config.RectMoviePlayerWindow, true);
			isForce = false;
			spMain.SplitterDistance = mainForm.Config.SplitterMoviePlayerMovieLog;
			movieTimer = new Timer();
			// 66 ms gives about 15 position updates per second; the timer stays stopped until the
			// player reports AttrbuteReady.
			movieTimer.Interval = 66.0;
			movieTimer.Elapsed += MovieTimer_Elapsed;
			movieTimer.Stop();
			InitMovieList();
			// Video is drawn into mfPlayerPanel, while this form's handle receives the player's
			// WM_APP_NOTIFY and WM_APP_ERROR messages handled in WndProc.
			player = new MFMoviePlayer(mfPlayerPanel.Handle, Handle);
			player.UpdateBaseRate += Player_UpdateBaseRate;
		}

		private void MovieViewerDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Watchers are stopped before anything else is torn down, so no more refresh callbacks
			// try to Invoke on the closing form.
			if (watcherTmp != null)
			{
				watcherTmp.EnableRaisingEvents = false;
				watcherTmp.Dispose();
			}
			if (watcherStore != null)
			{
				watcherStore.EnableRaisingEvents = false;
				watcherStore.Dispose();
			}
			if (movieTimer != null)
			{
				movieTimer.Stop();
				movieTimer.Dispose();
			}
			// The player is shut down with its window, not left to its finalizer.
			if (player != null)
			{
				player.Shutdown();
			}
			// Bounds are saved only in the Normal state, so a maximized or minimized window does
			// not overwrite the stored rectangle.
			if (FormWindowState.Normal == base.WindowState)
			{
				mainForm.Config.RectMoviePlayerWindow = Utility.WindowRectToString(this);
			}
			mainForm.Config.SplitterMoviePlayerMovieLog = spMain.SplitterDistance;
			mainForm.Config.SaveXMLConfigure();
		}

		private void MovieViewerDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		private void InitMovieList()
		{
			isForce = true;
			// Checking the temporary radio under isForce keeps its CheckedChanged refresh from
			// running; the explicit UpdateMovieList below does it once.
			radMovieTmpList.Checked = true;
			isForce = false;
			// Owner-drawn rows are 20 px tall; lbMovieList_DrawItem offsets the text by 3 px
			// inside them.
			lbMovieList.ItemHeight = 20;
			UpdateMovieList();
			SetMovieListHeight();
			// Both folders are watched for changes, creations, deletions and renames; every event
			// just rebuilds the list for whichever folder the radio buttons select.
			watcherTmp = new FileSystemWatcher();
			watcherTmp.Path = mainForm.Config.DirTmpMovie;
			watcherTmp.Changed += WatcherTmp_Changed;
			watcherTmp.Created += WatcherTmp_Changed;
			watcherTmp.Deleted += WatcherTmp_Changed;
			watcherTmp.Renamed += WatcherTmp_Renamed;
			watcherStore = new FileSystemWatcher();
			watcherStore.Path = mainForm.Config.DirStoreMovie;
			watcherStore.Changed += WatcherStore_Changed;
			watcherStore.Created += WatcherStore_Changed;
			watcherStore.Deleted += WatcherStore_Changed;
			watcherStore.Renamed += WatcherStore_Renamed;
			watcherTmp.EnableRaisingEvents = true;
			watcherStore.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Watcher events arrive on a worker thread; UpdateMovieList marshals the rebuild to the UI
		/// thread.
		/// </summary>
		private void WatcherStore_Changed(object sender, FileSystemEventArgs e)
		{
			UpdateMovieList();
		}

		private void WatcherTmp_Changed(object sender, FileSystemEventArgs e)
		{
			UpdateMovieList();
		}

		private void WatcherStore_Renamed(object sender, RenamedEventArgs e)
		{
			UpdateMovieList();
		}

		private void WatcherTmp_Renamed(object sender, RenamedEventArgs e)
		{
			UpdateMovieList();
		}

		/// <summary>
		/// Fires both when this button is checked and when it is unchecked, so switching to the
		/// stored list also refreshes through here; the stored radio's handler does nothing.
		/// </summary>
		private void radMovieTmpList_CheckedChanged(object sender, EventArgs e)
		{
			UpdateMovieList();
		}

		private void radMovieStoreList_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void UpdateMovieList()
		{
			// Invoke blocks the calling thread until the rebuild finishes on the UI thread; called
			// from the UI thread it runs inline.
			Invoke(new MethodInvoker(delegate
			{
				UpdateMovieListHelper();
			}));
		}

		private void UpdateMovieListHelper()
		{
			if (isForce)
			{
				return;
			}
			// Reads the temporary folder when its radio is checked, else the stored folder.
			DirectoryInfo directoryInfo = new DirectoryInfo(radMovieTmpList.Checked ? mainForm.Config.DirTmpMovie : mainForm.Config.DirStoreMovie);
			FileInfo[] files = directoryInfo.GetFiles();
			List<MovieData> list = new List<MovieData>();
			// Sorted by file name in descending order, so names that sort later appear first.
			Array.Sort(files, delegate(FileInfo a, FileInfo b)
			{
				return b.Name.CompareTo(a.Name);
			});
			foreach (FileInfo fileInfo in files)
			{
				// An entry needs both NAME_log.dat and NAME.mp4 in the same folder; for example
				// abc_log.dat with abc.mp4 gives Id abc. Logs without the .mp4 are skipped.
				if (fileInfo.Name.EndsWith("_log.dat"))
				{
					string basePath = fileInfo.FullName.Replace("_log.dat", "");
					string movieFile = "";
					int movieFormat = 0;
					if (File.Exists(basePath + ".mp4"))
					{
						movieFile = basePath + ".mp4";
						movieFormat = 0;
					}
					if (!"".Equals(movieFile))
					{
						MovieData item = new MovieData
						{
							LogFile = fileInfo.FullName,
							MovieFile = movieFile,
							Directory = fileInfo.DirectoryName,
							Id = fileInfo.Name.Replace("_log.dat", ""),
							IsTmp = radMovieTmpList.Checked,
							MovieFormat = movieFormat,
							FirstFrameDateTime = DateTime.MinValue
						};
						list.Add(item);
					}
				}
			}
			// The list is cleared and refilled in one batch, which drops the current selection.
			lbMovieList.BeginUpdate();
			lbMovieList.Items.Clear();
			foreach (MovieData movieData in list)
			{
				lbMovieList.Items.Add(movieData);
			}
			lbMovieList.EndUpdate();
		}

		private void lbMovieList_DoubleClick(object sender, EventArgs e)
		{
			if (lbMovieList.SelectedItem != null)
			{
				SetMovie((MovieData)lbMovieList.SelectedItem);
			}
		}

		private void cmMovieSelector_Opening(object sender, CancelEventArgs e)
		{
			// Moving to storage is offered only while the temporary list is shown.
			tsmiStore.Enabled = radMovieTmpList.Checked;
		}

		private void tsmiPlay_Click(object sender, EventArgs e)
		{
			if (lbMovieList.SelectedItem != null)
			{
				SetMovie((MovieData)lbMovieList.SelectedItem);
			}
		}

		private void tsmiStore_Click(object sender, EventArgs e)
		{
			if (lbMovieList.SelectedItem == null)
			{
				return;
			}
			MovieData movieData = (MovieData)lbMovieList.SelectedItem;
			FileInfo fileInfo = new FileInfo(movieData.LogFile);
			DirectoryInfo directoryInfo = new DirectoryInfo(fileInfo.DirectoryName);
			// Every file in the folder whose name starts with the Id moves together: the log, the
			// movie and any other companion files.
			FileInfo[] files = directoryInfo.GetFiles(movieData.Id + "*.*");
			foreach (FileInfo file in files)
			{
				string destFileName = mainForm.Config.DirStoreMovie + "\\" + file.Name;
				file.MoveTo(destFileName);
			}
			// The entry's paths are rewritten to the store folder; the watchers separately rebuild
			// the list from disk.
			movieData.LogFile = movieData.LogFile.Replace(mainForm.Config.DirTmpMovie, mainForm.Config.DirStoreMovie);
			movieData.MovieFile = movieData.MovieFile.Replace(mainForm.Config.DirTmpMovie, mainForm.Config.DirStoreMovie);
		}

		private void tsmiDelete_Click(object sender, EventArgs e)
		{
			if (lbMovieList.SelectedItem == null)
			{
				return;
			}
			MovieData movieData = (MovieData)lbMovieList.SelectedItem;
			// Files are deleted only after a Yes answer; the watcher then drops the entry from the
			// list.
			if (DialogResult.Yes == MessageBox.Show(movieData.Id + "の動画及びログデータを削除します。よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				FileInfo fileInfo = new FileInfo(movieData.LogFile);
				DirectoryInfo directoryInfo = new DirectoryInfo(fileInfo.DirectoryName);
				FileInfo[] files = directoryInfo.GetFiles(movieData.Id + "*.*");
				foreach (FileInfo file in files)
				{
					file.Delete();
				}
			}
		}

		private void logListSplitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Saves the user's split only when the list is open and the move was not made by code,
			// so the collapsed position is never stored.
			if (!isForce && isOpenMovieList)
			{
				mainForm.Config.MovieListOpenSpllitterDistance = logListSplitter.SplitterDistance;
				mainForm.Config.SaveXMLConfigure();
			}
		}

		private void btnListToggle_Click(object sender, EventArgs e)
		{
			isOpenMovieList = !isOpenMovieList;
			mainForm.Config.SaveXMLConfigure();
			if (isOpenMovieList)
			{
				btnListToggle.Image = Properties.Resources.btn_list_close;
			}
			else
			{
				btnListToggle.Image = Properties.Resources.btn_list_open;
			}
			SetMovieListHeight();
		}

		private void SetMovieListHeight()
		{
			if (isOpenMovieList)
			{
				movieListSplitter.Panel2Collapsed = false;
				logListSplitter.IsSplitterFixed = false;
				// A stored distance of 0 means nothing has been saved yet; the list then gets 160
				// px at the bottom.
				if (mainForm.Config.MovieListOpenSpllitterDistance == 0)
				{
					logListSplitter.SplitterDistance = logListSplitter.Height - 160;
				}
				else
				{
					logListSplitter.SplitterDistance = mainForm.Config.MovieListOpenSpllitterDistance;
				}
				radMovieStoreList.Visible = true;
				radMovieTmpList.Visible = true;
			}
			else
			{
				movieListSplitter.Panel2Collapsed = true;
				// Collapsed, only the 28 px header strip with its toggle button stays, and the
				// splitter is fixed so it cannot be dragged open.
				logListSplitter.SplitterDistance = logListSplitter.Height - 28;
				logListSplitter.IsSplitterFixed = true;
				logListSplitter.FixedPanel = FixedPanel.Panel2;
				radMovieStoreList.Visible = false;
				radMovieTmpList.Visible = false;
			}
		}

		private void lbMovieList_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Index -1 arrives when there is no item to draw, such as an empty list.
			if (e.Index == -1)
			{
				return;
			}
			e.DrawBackground();
			// Text comes from MovieData.ToString.
			string text = ((ListBox)sender).Items[e.Index].ToString();
			using (SolidBrush brush = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(text, e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y + 3, e.Bounds.Width, e.Bounds.Height));
			}
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Lets other forms ask for a refresh; it marshals to the UI thread like the watcher path.
		/// </summary>
		public void ForceUpdateMovieList()
		{
			UpdateMovieList();
		}

		private void MovieViewerDialog_KeyDown(object sender, KeyEventArgs e)
		{
			// Shortcuts act only with Ctrl held and once the player exists, and each goes through
			// its button so the button's Enabled state gates the action just as for a click.
			if (e.Control && player != null)
			{
				if (e.KeyCode == Keys.Right)
				{
					// Held arrow keys auto-repeat KeyDown; IsContinualPressing keeps each repeat
					// from restarting the scrub.
					if (pbMovieFastForwardScrub.Enabled && !pbMovieFastForwardScrub.IsContinualPressing)
					{
						pbMovieFastForwardScrub.ForcePress(true);
					}
				}
				else if (e.KeyCode == Keys.Left)
				{
					if (pbMovieFastRewindScrub.Enabled && !pbMovieFastRewindScrub.IsContinualPressing)
					{
						pbMovieFastRewindScrub.ForcePress(true);
					}
				}
				else if (e.KeyCode == Keys.Up)
				{
					if (pbMovieSpeedUp.Enabled)
					{
						pbMovieSpeedUp.ForcePress(false);
					}
				}
				else if (e.KeyCode == Keys.Down)
				{
					if (pbMovieSpeedDown.Enabled)
					{
						pbMovieSpeedDown.ForcePress(false);
					}
				}
				else if (e.KeyCode == Keys.Space)
				{
					// Space toggles: pause when Pause is enabled, which is while playing,
					// otherwise play.
					if (pbMoviePause.Enabled)
					{
						pbMoviePause.ForcePress(false);
					}
					else if (pbMoviePlay.Enabled)
					{
						pbMoviePlay.ForcePress(false);
					}
				}
			}
		}

		private void MovieViewerDialog_KeyUp(object sender, KeyEventArgs e)
		{
			// No Ctrl check on release, so letting go of Ctrl before the arrow still ends a held
			// scrub.
			if (e.KeyCode == Keys.Right)
			{
				pbMovieFastForwardScrub.ForcePressEnd(true);
			}
			else if (e.KeyCode == Keys.Left)
			{
				pbMovieFastRewindScrub.ForcePressEnd(true);
			}
		}

		/// <summary>
		/// Requests are dropped while a previous open is still pending. If metadata cannot be read,
		/// currentMovie is cleared and a message box is shown; otherwise the log is loaded and the
		/// open starts, with progress arriving later through WndProc.
		/// </summary>
		public void SetMovie(MovieData md)
		{
			Focus();
			MFMoviePlayer.PlayerState state = player.GetState();
			if (MFMoviePlayer.PlayerState.OpenPending == state || MFMoviePlayer.PlayerState.AttrbuteReady == state)
			{
				return;
			}
			StopMovie();
			currentMovie = md;
			MovieMetaData movieMetaData = GetMovieMetaData();
			if (movieMetaData == null)
			{
				currentMovie = null;
				MessageBox.Show("メタデータの取得に失敗しました。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			currentMovieMetaData = movieMetaData;
			LoadLogs();
			// The log is loaded before the player opens, so rows are ready when the timer starts
			// syncing at AttrbuteReady.
			player.OpenURL(md.MovieFile);
		}

		private void StopMovie()
		{
			// Does nothing before the first movie is set.
			if (currentMovie != null)
			{
				movieTimer.Stop();
				player.Stop();
				DisableMovieController();
				ResetMovieController();
				lbPlayTime.Text = "-";
				lbRate.Text = "x 1.00";
			}
		}

		/// <summary>
		/// Builds metadata from the log's last line and the movie's duration. The last line must
		/// begin with __META__ and have at least five non-empty tab-separated fields: field 2 is
		/// the start real time in DateTime ticks, field 3 the end time, field 4 the frame rate. A
		/// missing, unreadable or empty log, a short or wrongly tagged line, a TagLib failure or
		/// missing properties all give null.
		/// </summary>
		private MovieMetaData GetMovieMetaData()
		{
			MovieMetaData movieMetaData = new MovieMetaData();
			if (!File.Exists(currentMovie.LogFile))
			{
				return null;
			}
			string[] lines = null;
			try
			{
				lines = File.ReadAllLines(currentMovie.LogFile);
			}
			catch (Exception)
			{
			}
			if (lines == null || lines.Length == 0)
			{
				return null;
			}
			// RemoveEmptyEntries means an empty field shifts later ones left, so the field
			// positions assume none are blank.
			string[] fields = lines[lines.Length - 1].Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
			if (fields.Length < 5)
			{
				return null;
			}
			if (!"__META__".Equals(fields[0]))
			{
				return null;
			}
			movieMetaData.StartRealTime = new DateTime(long.Parse(fields[2]));
			movieMetaData.EndRealTime = new DateTime(long.Parse(fields[3]));
			movieMetaData.FPS = int.Parse(fields[4]);
			try
			{
				// MovieTime is read from the file by TagLib, separately from the duration the
				// player reports later.
				TagLib.File file = TagLib.File.Create(currentMovie.MovieFile);
				if (file.Properties != null)
				{
					movieMetaData.MovieTime = file.Properties.Duration;
				}
				else
				{
					movieMetaData = null;
				}
			}
			catch (Exception)
			{
				return null;
			}
			return movieMetaData;
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
			case WM_APP_NOTIFY:
				// wParam carries the new PlayerState as an integer.
				UpdateUI(m.HWnd, (MFMoviePlayer.PlayerState)(int)m.WParam);
				break;
			case WM_APP_ERROR:
				// An error is shown as the Ready state, which disables the controls and stops the
				// timer.
				UpdateUI(m.HWnd, MFMoviePlayer.PlayerState.Ready);
				break;
			default:
				base.WndProc(ref m);
				break;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The player redraws the current frame into its panel before normal painting.
			if (player != null && isRepaintVideo)
			{
				player.Repaint();
			}
			base.OnPaint(e);
		}

		private void mfPlayerPanel_Resize(object sender, EventArgs e)
		{
			if (player != null)
			{
				// Keeps the video sized to the panel as the splitters or window change.
				player.ResizeVideo(mfPlayerPanel.Width, mfPlayerPanel.Height);
			}
		}

		/// <summary>
		/// Pending states disable the controls and show the wait cursor; Started, Paused and the
		/// stop states enable the set for that state; AttrbuteReady loads the duration into the
		/// seek bar and starts the sync timer; Ready clears everything and stops the timer.
		/// RatePending and SeekPending change nothing but still clear busy, so the cursor returns
		/// to default and the seek bar is enabled.
		/// </summary>
		private void UpdateUI(IntPtr hwnd, MFMoviePlayer.PlayerState state)
		{
			bool isBusy = false;
			bool isStopRepaint = false;
			Console.WriteLine("EventOnView: " + state);
			switch (state)
			{
			case MFMoviePlayer.PlayerState.Ready:
				ResetMovieController();
				DisableMovieController();
				isBusy = false;
				movieTimer.Stop();
				break;
			case MFMoviePlayer.PlayerState.OpenPending:
				ResetMovieController();
				DisableMovieController();
				isBusy = true;
				break;
			case MFMoviePlayer.PlayerState.AttrbuteReady:
				SetMovieAttributes();
				DisableMovieController();
				isBusy = true;
				// The timer starts here, before Started arrives, so the time label and log
				// selection follow the position from the start.
				movieTimer.Start();
				break;
			case MFMoviePlayer.PlayerState.StartPending:
				DisableMovieController();
				isBusy = true;
				break;
			case MFMoviePlayer.PlayerState.Started:
				UpdateMovieControllerOnStarted();
				isBusy = false;
				break;
			case MFMoviePlayer.PlayerState.PausePending:
				DisableMovieController();
				isBusy = true;
				break;
			case MFMoviePlayer.PlayerState.Paused:
				UpdateMovieControllerOnPause();
				isBusy = false;
				break;
			case MFMoviePlayer.PlayerState.StopPending:
				DisableMovieController();
				isBusy = true;
				break;
			case MFMoviePlayer.PlayerState.Stopped:
				// Both stop states show the position as the full duration and enable Play;
				// pbMoviePlay_Press restarts from 0 after StopEnded.
				UpdateTimeInfo(isAttributeReady: false, isForceEnded: true);
				UpdateMovieControllerOnEnded();
				isBusy = false;
				break;
			case MFMoviePlayer.PlayerState.StopEnded:
				UpdateTimeInfo(isAttributeReady: false, isForceEnded: true);
				UpdateMovieControllerOnEnded();
				isBusy = false;
				break;
			case MFMoviePlayer.PlayerState.RatePending:
				break;
			case MFMoviePlayer.PlayerState.SeekPending:
				break;
			}
			if (isBusy)
			{
				Cursor.Current = Cursors.WaitCursor;
			}
			else
			{
				Cursor.Current = Cursors.Default;
			}
			// Dragging the seek bar is blocked during any pending transition.
			movieSeekBar.Enabled = !isBusy;
			if (isStopRepaint && player.HasVideo())
			{
				isRepaintVideo = false;
			}
			else
			{
				isRepaintVideo = true;
			}
		}

		/// <summary>
		/// Returns the controller to its just-opened look: controls disabled, time label empty,
		/// seek bar 0 to 100 and log sync reset. Search text, filter text and type are cleared
		/// under isForce so their handlers neither pause playback nor refilter.
		/// </summary>
		private void ResetMovieController()
		{
			DisableMovieController();
			lbPlayTime.Text = "";
			movieSeekBar.Value = 0L;
			movieSeekBar.Min = 0L;
			movieSeekBar.Max = 100L;
			logTopTime = 0L;
			isForce = true;
			tbSearch.Text = "";
			tbFilter.Text = "";
			cbLogType.SelectedIndex = 0;
			filter.Reset();
			isForce = false;
		}

		/// <summary>
		/// Covers every playback and log-search control; the seek bar is handled separately by
		/// UpdateUI's busy flag.
		/// </summary>
		private void DisableMovieController()
		{
			pbMovieFastForwardScrub.Enabled = false;
			pbMovieFastRewindScrub.Enabled = false;
			pbMoviePlay.Enabled = false;
			pbMoviePause.Enabled = false;
			pbMovieSpeedDown.Enabled = false;
			pbMovieSpeedUp.Enabled = false;
			tbFilter.Enabled = false;
			cbLogType.Enabled = false;
			tbSearch.Enabled = false;
			btnSearchNext.Enabled = false;
			btnSearchPrev.Enabled = false;
		}

		/// <summary>
		/// Playing: every control here except Play is enabled.
		/// </summary>
		private void UpdateMovieControllerOnStarted()
		{
			pbMoviePlay.Enabled = false;
			pbMoviePause.Enabled = true;
			pbMovieFastForwardScrub.Enabled = true;
			pbMovieFastRewindScrub.Enabled = true;
			pbMovieSpeedDown.Enabled = true;
			pbMovieSpeedUp.Enabled = true;
			tbFilter.Enabled = true;
			cbLogType.Enabled = true;
			tbSearch.Enabled = true;
			btnSearchNext.Enabled = true;
			btnSearchPrev.Enabled = true;
		}

		/// <summary>
		/// Paused: Play is offered, but scrubbing and rate changes stay off until playback resumes;
		/// log search and filtering stay available.
		/// </summary>
		private void UpdateMovieControllerOnPause()
		{
			pbMoviePlay.Enabled = true;
			pbMoviePause.Enabled = false;
			pbMovieFastForwardScrub.Enabled = false;
			pbMovieFastRewindScrub.Enabled = false;
			pbMovieSpeedDown.Enabled = false;
			pbMovieSpeedUp.Enabled = false;
			tbFilter.Enabled = true;
			cbLogType.Enabled = true;
			tbSearch.Enabled = true;
			btnSearchNext.Enabled = true;
			btnSearchPrev.Enabled = true;
		}

		/// <summary>
		/// Same control set as the paused state.
		/// </summary>
		private void UpdateMovieControllerOnEnded()
		{
			pbMoviePlay.Enabled = true;
			pbMoviePause.Enabled = false;
			pbMovieFastForwardScrub.Enabled = false;
			pbMovieFastRewindScrub.Enabled = false;
			pbMovieSpeedDown.Enabled = false;
			pbMovieSpeedUp.Enabled = false;
			tbFilter.Enabled = true;
			cbLogType.Enabled = true;
			tbSearch.Enabled = true;
			btnSearchNext.Enabled = true;
			btnSearchPrev.Enabled = true;
		}

		private void SetMovieAttributes()
		{
			ResetMovieController();
			// The seek bar range equals the duration in 100-ns units.
			movieSeekBar.Max = player.MovieInnerAttr.Duration;
			// The step is 1% of the duration but at least 0.5 s (5,000,000 units), and never more
			// than the whole movie: a 10-minute movie (6,000,000,000) steps 6 s, while a 30-second
			// one (300,000,000) would give 0.3 s and so steps 0.5 s.
			fastScrubTick = player.MovieInnerAttr.Duration / 100;
			if (fastScrubTick < 5000000)
			{
				fastScrubTick = Math.Min(5000000L, player.MovieInnerAttr.Duration);
			}
			UpdateTimeInfo(isAttributeReady: true, isForceEnded: false);
		}

		private void UpdateTimeInfo(bool isAttributeReady, bool isForceEnded)
		{
			// Callers here already run on the UI thread, so Invoke runs the helper inline.
			Invoke(new MethodInvoker(delegate
			{
				UpdateTimeInfoHelper(isAttributeReady, isForceEnded);
			}));
		}

		private void UpdateTimeInfoHelper(bool isAttributeReady, bool isForceEnded)
		{
			// Duration and position are in 100-ns units, 10,000,000 to the second. For 3,725.4 s:
			// hours 1, minutes (3725.4 - 3600) / 60 = 2, seconds 3725.4 mod 60 = 5, shown as
			// 01:02:05.
			double durationSec = player.MovieInnerAttr.Duration / 10000000.0;
			int hours = (int)(durationSec / 3600.0);
			int minutes = (int)((durationSec - 3600.0 * hours) / 60.0);
			int seconds = (int)(durationSec % 60.0);
			string durationText = $"{hours:D2}:{minutes:D2}:{seconds:D2}";
			long position = 0L;
			// At AttrbuteReady the position shows 0, after a stop it shows the full duration,
			// otherwise the live position is read from the player.
			if (isAttributeReady)
			{
				position = 0L;
			}
			else if (isForceEnded)
			{
				position = player.MovieInnerAttr.Duration;
			}
			else
			{
				position = player.GetCurrentPosition();
			}
			double positionSec = position / 10000000.0;
			hours = (int)(positionSec / 3600.0);
			minutes = (int)((positionSec - 3600 * hours) / 60.0);
			seconds = (int)(positionSec % 60.0);
			string positionText = $"{hours:D2}:{minutes:D2}:{seconds:D2}";
			lbPlayTime.Text = positionText + " / " + durationText;
			movieSeekBar.Value = position;
		}

		/// <summary>
		/// Runs on a thread-pool thread every 66 ms; the work is marshalled to the UI thread, and
		/// any exception from Invoke or the update, such as after the window is gone, is dropped.
		/// </summary>
		private void MovieTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				Invoke(new MethodInvoker(delegate
				{
					MovieTimerHelper();
				}));
			}
			catch (Exception)
			{
			}
		}

		private void MovieTimerHelper()
		{
			UpdateTimeInfo(isAttributeReady: false, isForceEnded: false);
			SelectLogLineByTime();
		}

		/// <summary>
		/// Raised by the player when its playback rate changes; the new rate arrives in e.Value and
		/// is shown as, for example, x 1.50.
		/// </summary>
		private void Player_UpdateBaseRate(object sender, GenericEventArgs e)
		{
			Invoke(new MethodInvoker(delegate
			{
				UpdateBaseRateHelper(sender, e);
			}));
		}

		private void UpdateBaseRateHelper(object sender, GenericEventArgs e)
		{
			lbRate.Text = string.Format("x {0:F2}", (float)e.Value);
		}

		private void pbMoviePlay_Press(object sender, PictureButtonEventArgs e)
		{
			// After playback has run to its end it restarts from position 0; in any other state it
			// passes -1.
			if (MFMoviePlayer.PlayerState.StopEnded == player.GetState())
			{
				player.Play(0L);
			}
			else
			{
				player.Play(-1L);
			}
		}

		private void pbMoviePause_Press(object sender, PictureButtonEventArgs e)
		{
			player.Pause();
		}

		/// <summary>
		/// Pressing first calls StartScrub and steps once, each further Press event steps again,
		/// and PressEnd calls EndScrub.
		/// </summary>
		private void pbMovieFastForwardScrub_PressStart(object sender, PictureButtonEventArgs e)
		{
			player.StartScrub();
			FastForwardScrubHelper();
		}

		private void pbMovieFastForwardScrub_Press(object sender, PictureButtonEventArgs e)
		{
			FastForwardScrubHelper();
		}

		private void FastForwardScrubHelper()
		{
			// Clamped to one step before the end: with a 600 s duration and a 6 s step, a jump
			// from 597 s would land at 603 s and is held at 594 s.
			long position = player.GetCurrentPosition() + fastScrubTick;
			if (position > player.MovieInnerAttr.Duration - fastScrubTick)
			{
				position = player.MovieInnerAttr.Duration - fastScrubTick;
			}
			player.Scrub(position);
		}

		private void pbMovieFastForwardScrub_PressEnd(object sender, PictureButtonEventArgs e)
		{
			player.EndScrub();
		}

		private void pbMovieFastRewindScrub_PressStart(object sender, PictureButtonEventArgs e)
		{
			player.StartScrub();
			FastRewindScrubHelper();
		}

		private void pbMovieFastRewindScrub_Press(object sender, PictureButtonEventArgs e)
		{
			FastRewindScrubHelper();
		}

		private void FastRewindScrubHelper()
		{
			// Rewind stops at position 0.
			long position = player.GetCurrentPosition() - fastScrubTick;
			if (position < 0)
			{
				position = 0L;
			}
			player.Scrub(position);
		}

		private void pbMovieFastRewindScrub_PressEnd(object sender, PictureButtonEventArgs e)
		{
			player.EndScrub();
		}

		/// <summary>
		/// The seek bar follows the same StartScrub, Scrub, EndScrub order as the buttons, with its
		/// current value as the target.
		/// </summary>
		private void movieSeekBar_StartScrub(object sender, GenericEventArgs e)
		{
			player.StartScrub();
			player.Scrub(movieSeekBar.Value);
		}

		private void movieSeekBar_Scrub(object sender, GenericEventArgs e)
		{
			player.Scrub(movieSeekBar.Value);
		}

		private void movieSeekBar_EndScrub(object sender, GenericEventArgs e)
		{
			player.EndScrub();
		}

		private void pbMovieSpeedDown_Press(object sender, PictureButtonEventArgs e)
		{
			player.DownBaseRate();
		}

		private void pbMovieSpeedUp_Press(object sender, PictureButtonEventArgs e)
		{
			player.UpBaseRate();
		}

		/// <summary>
		/// Parses the log into logs, applies the current filter, selects the first visible row and
		/// fits the columns. Rows need at least six fields: epoch time, capture time in DateTime
		/// ticks, two type codes, name and message; rows with fewer fields or any unparsable number
		/// are skipped without notice.
		/// </summary>
		private void LoadLogs()
		{
			logs.Clear();
			List<string[]> list = Utility.LoadTSVByArray(currentMovie.LogFile);
			foreach (string[] item in list)
			{
				if (item.Length >= 6)
				{
					try
					{
						string name = item[4];
						// Eight fixed three-byte characters are removed from the name before it is
						// stored, so they never reach filtering, search or display.
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							145
						}), "");
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							146
						}), "");
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							147
						}), "");
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							148
						}), "");
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							149
						}), "");
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							150
						}), "");
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							151
						}), "");
						name = name.Replace(Encoding.UTF8.GetString(new byte[3]
						{
							238,
							130,
							152
						}), "");
						LogListViewItem logListViewItem = new LogListViewItem();
						logListViewItem.EpochTime = long.Parse(item[0]);
						logListViewItem.CaptureTimeTicks = long.Parse(item[1]);
						logListViewItem.LogType0 = short.Parse(item[2]);
						logListViewItem.LogType1 = short.Parse(item[3]);
						logListViewItem.Name = name;
						logListViewItem.Message = item[5];
						logs.Add(logListViewItem);
					}
					catch (Exception)
					{
					}
				}
			}
			ApplyLogFilter();
			lvLog.Update();
			if (lvLog.Items.Count != 0)
			{
				// Selecting row 0 gives SelectLogLineByTime a starting point for its forward scan.
				lvLog.Items[0].Selected = true;
			}
			AdjustLogColumnSize();
		}

		private void lvLog_Resize(object sender, EventArgs e)
		{
			AdjustLogColumnSize();
		}

		/// <summary>
		/// The time column is fixed at 70 px; the message column takes the rest minus a vertical
		/// scrollbar width and a 6 px margin, so both fit beside the scrollbar.
		/// </summary>
		private void AdjustLogColumnSize()
		{
			lvLog.Columns[0].Width = 70;
			lvLog.Columns[1].Width = lvLog.Width - lvLog.Columns[0].Width - SystemInformation.VerticalScrollBarWidth - 6;
		}

		/// <summary>
		/// A row must first contain the filter text in its name and message, matched ignoring case,
		/// kana type and width. Then the type filter applies: 0 keeps all, 1 keeps action rows
		/// whose message fits one of three actor-and-skill patterns with an actor IsEnemyName
		/// accepts, 2 keeps dead rows, and any other value keeps the categories listed in the
		/// comma-separated LogTypeFilter setting.
		/// </summary>
		private void ApplyLogFilter()
		{
			logsForView.Clear();
			// Duplicate names in the setting collapse into one key and empty entries are dropped,
			// so rows that GetLogType leaves unclassified never pass the detail filter.
			string[] logTypes = mainForm.Config.LogTypeFilter.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
			Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
			foreach (string key in logTypes)
			{
				if (!dictionary.ContainsKey(key))
				{
					dictionary.Add(key, value: true);
				}
			}
			foreach (LogListViewItem log in logs)
			{
				if ("" != filter.Text)
				{
					string input = log.Name + " " + log.Message;
					if (-1 == ci.IndexOf(input, filter.Text, CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth))
					{
						continue;
					}
				}
				if (filter.LogType != 0)
				{
					string logType = GetLogType(log);
					if (1 == filter.LogType)
					{
						if (!"action".Equals(logType))
						{
							continue;
						}
						// Each pattern captures the actor in group 1; a whole-match length of 0
						// means the pattern did not match.
						Match match = Regex.Match(log.Message, "^(.*)は「(.*?)」の構え。$");
						bool isEnemyAction = false;
						if (match.Groups[0].Length != 0)
						{
							string actor = match.Groups[1].Value;
							if (IsEnemyName(actor))
							{
								isEnemyAction = true;
							}
						}
						if (!isEnemyAction)
						{
							match = Regex.Match(log.Message, "^(.*)は「(.*?)」を唱えた。$");
							if (match.Groups[0].Length != 0)
							{
								string actor = match.Groups[1].Value;
								if (IsEnemyName(actor))
								{
									isEnemyAction = true;
								}
							}
						}
						if (!isEnemyAction)
						{
							match = Regex.Match(log.Message, "^(.*)の「(.*?)」$");
							if (match.Groups[0].Length != 0)
							{
								string actor = match.Groups[1].Value;
								if (IsEnemyName(actor))
								{
									isEnemyAction = true;
								}
							}
						}
						if (!isEnemyAction)
						{
							continue;
						}
					}
					else if (2 == filter.LogType)
					{
						if (!"dead".Equals(logType))
						{
							continue;
						}
					}
					else
					{
						if (!dictionary.ContainsKey(logType))
						{
							continue;
						}
						// Chat rows also need their own key, built as chat plus the mapped name
						// for the row's type; types missing from the map pass on the chat key
						// alone.
						if ("chat".Equals(logType))
						{
							string chatType = "Etc";
							if (Consts.LOGID_TYPENAME_MAP.ContainsKey(log.LogType1))
							{
								chatType = "chat" + Consts.LOGID_TYPENAME_MAP[log.LogType1];
								if (!dictionary.ContainsKey(chatType))
								{
									continue;
								}
							}
						}
					}
				}
				logsForView.Add(log);
			}
			// The virtual list asks for rows by index, so its size must match the rebuilt view.
			lvLog.VirtualListSize = logsForView.Count;
		}

		/// <summary>
		/// Treats an actor as an enemy unless the name is made only of ASCII letters, digits and
		/// spaces or has one of the listed prefixes or suffix; an empty name fails the regex and
		/// counts as an enemy.
		/// </summary>
		private bool IsEnemyName(string name)
		{
			Match match = Regex.Match(name, "^[a-zA-Z0-9 ]+$");
			if (match.Success)
			{
				return false;
			}
			if (name.EndsWith("・エギ") || name.StartsWith("カーバンクル・") || name.StartsWith("フェアリー・") || name.StartsWith("オートタレット・"))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Maps the second type code to a category; codes 10 to 30 inclusive count as chat, and any
		/// code not listed gives an empty string.
		/// </summary>
		private string GetLogType(LogListViewItem item)
		{
			string result = "";
			if (41 == item.LogType1 || 169 == item.LogType1)
			{
				result = "attack";
			}
			else if (45 == item.LogType1 || 173 == item.LogType1)
			{
				result = "heal";
			}
			else if (43 == item.LogType1 || 171 == item.LogType1)
			{
				result = "action";
			}
			else if (44 == item.LogType1 || 162 == item.LogType1)
			{
				result = "item";
			}
			else if (item.LogType1 >= 10 && item.LogType1 <= 30)
			{
				result = "chat";
			}
			else if (46 == item.LogType1 || 48 == item.LogType1 || 174 == item.LogType1 || 176 == item.LogType1)
			{
				result = "buff";
			}
			else if (47 == item.LogType1 || 49 == item.LogType1 || 175 == item.LogType1 || 177 == item.LogType1)
			{
				result = "debuff";
			}
			else if (42 == item.LogType1 || 170 == item.LogType1)
			{
				result = "miss";
			}
			else if (58 == item.LogType1 || 186 == item.LogType1)
			{
				result = "dead";
			}
			return result;
		}

		/// <summary>
		/// Rows are built on first request and cached on the LogListViewItem, so scrolling back
		/// reuses them.
		/// </summary>
		private void lvLog_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			LogListViewItem logListViewItem = logsForView[e.ItemIndex];
			if (logListViewItem.LVItem == null)
			{
				logListViewItem.LVItem = CreateListViewItem(logListViewItem);
			}
			e.Item = logListViewItem.LVItem;
		}

		private ListViewItem CreateListViewItem(LogListViewItem llItem)
		{
			ListViewItem listViewItem = new ListViewItem();
			DateTime dateTime = new DateTime(llItem.CaptureTimeTicks);
			listViewItem.Text = dateTime.ToString("HH:mm:ss.fff");
			// Rows with a name show Name: Message; rows with an empty name show the message alone.
			listViewItem.SubItems.Add((!"".Equals(llItem.Name) ? (llItem.Name + ": ") : "") + llItem.Message);
			// Needed so the message column can take its own colour from GetChatColor while the
			// time stays white.
			listViewItem.UseItemStyleForSubItems = false;
			listViewItem.ForeColor = Color.White;
			listViewItem.SubItems[0].ForeColor = Color.White;
			listViewItem.SubItems[1].ForeColor = GetChatColor(llItem);
			return listViewItem;
		}

		/// <summary>
		/// Selects the row at or just before the movie's current real time and scrolls it to the
		/// top. The time is StartRealTime plus the playback position: 12.5 s into the movie adds
		/// 12.5 s of ticks.
		/// </summary>
		private void SelectLogLineByTime()
		{
			double positionSec = player.GetCurrentPosition() / 10000000.0;
			DateTime dateTime = new DateTime(currentMovieMetaData.StartRealTime.Ticks);
			dateTime = dateTime.AddSeconds(positionSec);
			if (logTopTime == dateTime.Ticks)
			{
				return;
			}
			int startIndex = -1;
			int foundIndex = -1;
			long ticks = dateTime.Ticks;
			// When time moved forward, scanning starts at the row after the current selection;
			// after a backward seek or with nothing selected the binary search is used directly.
			if (dateTime.Ticks > logTopTime && lvLog.SelectedIndices.Count != 0)
			{
				startIndex = lvLog.SelectedIndices[0];
				if (startIndex + 1 <= lvLog.Items.Count)
				{
					startIndex++;
				}
			}
			if (-1 != startIndex)
			{
				// Within the next 100 rows, the first row later than the target means the row
				// before it matches; with the selection at 5 and row 8 the first later one, row 7
				// is chosen. If that first later row is row 0, or no later row is in range, the
				// binary search takes over.
				for (int i = startIndex; i < startIndex + LOG_SEARCH_FORWARD_COUNT; i++)
				{
					if (i >= logsForView.Count)
					{
						break;
					}
					if (logsForView[i].CaptureTimeTicks > ticks)
					{
						if (i < 1)
						{
							break;
						}
						foundIndex = i - 1;
						break;
					}
				}
			}
			if (-1 == foundIndex)
			{
				foundIndex = GetLogIndexByTime(ticks);
			}
			if (-1 != foundIndex)
			{
				// Exceptions while selecting or scrolling are ignored, leaving the previous
				// selection.
				try
				{
					lvLog.SelectedIndices.Clear();
					lvLog.SelectedIndices.Add(foundIndex);
					if (logsForView[foundIndex].LVItem == null)
					{
						logsForView[foundIndex].LVItem = CreateListViewItem(logsForView[foundIndex]);
					}
					// TopItem needs a real ListViewItem, so one is created here if the row has not
					// been displayed yet.
					lvLog.TopItem = logsForView[foundIndex].LVItem;
				}
				catch (Exception)
				{
				}
			}
			// Recorded even when no row was found, so the same time is not searched again on the
			// next tick.
			logTopTime = dateTime.Ticks;
		}

		/// <summary>
		/// Binary search over logsForView, which must be ordered by capture time. It returns an
		/// exact match, or else the last probed row, moved back one when that row is later than the
		/// target. With times 10, 20, 30, 40 and target 25 it probes row 2 (30, high 1), row 0 (10,
		/// low 1), then row 1 (20, low 2); the next midpoint is 1 again, so row 1 is returned.
		/// </summary>
		private int GetLogIndexByTime(long targetTimeTicks)
		{
			if (logsForView.Count == 0)
			{
				return -1;
			}
			int low = 0;
			int high = logsForView.Count;
			int prevMid = -1;
			int lastMid = -1;
			int result = -1;
			while (true)
			{
				int mid = (low + high) / 2;
				// The loop ends when the midpoint repeats or runs past the end.
				if (prevMid == mid || mid >= logsForView.Count)
				{
					break;
				}
				LogListViewItem logListViewItem = logsForView[mid];
				if (logListViewItem.CaptureTimeTicks == targetTimeTicks)
				{
					result = mid;
					break;
				}
				if (logListViewItem.CaptureTimeTicks > targetTimeTicks)
				{
					lastMid = mid;
					high = mid - 1;
					prevMid = mid;
				}
				else
				{
					lastMid = mid;
					low = mid + 1;
					prevMid = mid;
				}
			}
			if (-1 != result)
			{
				return result;
			}
			if (logsForView[lastMid].CaptureTimeTicks > targetTimeTicks)
			{
				if (lastMid >= 0)
				{
					lastMid--;
				}
				result = lastMid;
			}
			else
			{
				result = lastMid;
			}
			return result;
		}

		/// <summary>
		/// Jumps the video to the selected row: capture ticks minus StartRealTime, as one scrub.
		/// Ignored while the player is in Ready, opening, or busy changing rate or seeking.
		/// </summary>
		private void lvLog_DoubleClick(object sender, EventArgs e)
		{
			int selectedIndex = -1;
			if (lvLog.SelectedIndices.Count != 0)
			{
				selectedIndex = lvLog.SelectedIndices[0];
			}
			if (-1 != selectedIndex)
			{
				MFMoviePlayer.PlayerState state = player.GetState();
				if (MFMoviePlayer.PlayerState.Ready != state && MFMoviePlayer.PlayerState.OpenPending != state && MFMoviePlayer.PlayerState.AttrbuteReady != state && MFMoviePlayer.PlayerState.RatePending != state && MFMoviePlayer.PlayerState.SeekPending != state)
				{
					long offsetTicks = logsForView[selectedIndex].CaptureTimeTicks - currentMovieMetaData.StartRealTime.Ticks;
					TimeSpan timeSpan = new TimeSpan(offsetTicks);
					// TotalSeconds times 10,000,000 turns the offset back into 100-ns units; a row
					// 90.5 s after the start gives 905,000,000.
					long position = (long)(timeSpan.TotalSeconds * 10000000.0);
					player.StartScrub();
					player.Scrub(position);
					player.EndScrub();
				}
			}
		}

		private Color GetChatColor(LogListViewItem llItem)
		{
			// Message text defaults to light grey when the type has no colour in CHAT_COLOR_MAP.
			Color result = Color.FromArgb(204, 204, 204);
			if (Consts.CHAT_COLOR_MAP.ContainsKey(llItem.LogType1))
			{
				result = Consts.CHAT_COLOR_MAP[llItem.LogType1];
			}
			return result;
		}

		/// <summary>
		/// Each keystroke searches forward again from the selected row.
		/// </summary>
		private void tbSearch_TextChanged(object sender, EventArgs e)
		{
			SearchLog();
		}

		private void btnSearchPrev_Click(object sender, EventArgs e)
		{
			SearchLog(isSearchToPrev: true);
		}

		private void btnSearchNext_Click(object sender, EventArgs e)
		{
			SearchLog();
		}

		/// <summary>
		/// Finds the next row, or the previous one with isSearchToPrev, whose name and message
		/// contain the search text, matched as in the filter, then selects it and scrolls it to the
		/// top. Playback is paused first so the timer leaves the selection alone. Nothing happens
		/// under isForce, with empty text, or while the player is not ready or is changing rate or
		/// seeking.
		/// </summary>
		private void SearchLog(bool isSearchToPrev = false)
		{
			if (isForce)
			{
				return;
			}
			string keyword = tbSearch.Text;
			if (!"".Equals(keyword))
			{
				MFMoviePlayer.PlayerState state = player.GetState();
				if (MFMoviePlayer.PlayerState.Ready != state && MFMoviePlayer.PlayerState.OpenPending != state && MFMoviePlayer.PlayerState.AttrbuteReady != state && MFMoviePlayer.PlayerState.RatePending != state && MFMoviePlayer.PlayerState.SeekPending != state)
				{
					if (MFMoviePlayer.PlayerState.Started == state || MFMoviePlayer.PlayerState.StartPending == state)
					{
						player.Pause();
					}
					int index = 0;
					if (lvLog.SelectedIndices.Count != 0)
					{
						index = lvLog.SelectedIndices[0];
					}
					int step = isSearchToPrev ? (-1) : 1;
					int foundIndex = -1;
					LogListViewItem logListViewItem;
					string input;
					// Stepping starts one row past the selection, or at row 1 going forward when
					// nothing is selected; it stops without wrapping at either end, leaving the
					// selection unchanged.
					do
					{
						index += step;
						if (index < 0 || index >= logsForView.Count)
						{
							break;
						}
						logListViewItem = logsForView[index];
						input = logListViewItem.Name + " " + logListViewItem.Message;
					}
					while (-1 == ci.IndexOf(input, keyword, CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth));
					foundIndex = (index >= 0 && index < logsForView.Count) ? index : (-1);
					if (-1 != foundIndex)
					{
						lvLog.SelectedIndices.Clear();
						lvLog.SelectedIndices.Add(foundIndex);
						if (logsForView[foundIndex].LVItem == null)
						{
							logsForView[foundIndex].LVItem = CreateListViewItem(logsForView[foundIndex]);
						}
						lvLog.TopItem = logsForView[foundIndex].LVItem;
					}
				}
			}
		}

		/// <summary>
		/// Refilters when the text changes, pausing playback first, then reselects the row for the
		/// current movie time since the filtered row indexes have shifted.
		/// </summary>
		private void tbFilter_TextChanged(object sender, EventArgs e)
		{
			if (!isForce)
			{
				MFMoviePlayer.PlayerState state = player.GetState();
				if (MFMoviePlayer.PlayerState.Ready != state && MFMoviePlayer.PlayerState.OpenPending != state && MFMoviePlayer.PlayerState.AttrbuteReady != state && MFMoviePlayer.PlayerState.RatePending != state && MFMoviePlayer.PlayerState.SeekPending != state)
				{
					if (MFMoviePlayer.PlayerState.Started == state || MFMoviePlayer.PlayerState.StartPending == state)
					{
						player.Pause();
					}
					filter.Text = tbFilter.Text;
					ApplyLogFilter();
					SelectLogLineByTime();
				}
			}
		}

		private void cbLogType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!isForce)
			{
				int selectedIndex = cbLogType.SelectedIndex;
				// The type index is stored even when the player is not ready, so the next
				// ApplyLogFilter uses it.
				filter.LogType = selectedIndex;
				// The last entry opens the modal detail dialog, which edits the LogTypeFilter
				// setting that ApplyLogFilter reads.
				if (selectedIndex == cbLogType.Items.Count - 1)
				{
					LogFilterDialog logFilterDialog = new LogFilterDialog(mainForm);
					logFilterDialog.ShowDialog();
					filter.LogTypeDetail = mainForm.Config.LogTypeFilter;
				}
				MFMoviePlayer.PlayerState state = player.GetState();
				if (MFMoviePlayer.PlayerState.Ready != state && MFMoviePlayer.PlayerState.OpenPending != state && MFMoviePlayer.PlayerState.AttrbuteReady != state && MFMoviePlayer.PlayerState.RatePending != state && MFMoviePlayer.PlayerState.SeekPending != state)
				{
					if (MFMoviePlayer.PlayerState.Started == state || MFMoviePlayer.PlayerState.StartPending == state)
					{
						player.Pause();
					}
					ApplyLogFilter();
					SelectLogLineByTime();
				}
			}
		}

		private void movieListSplitter_Move(object sender, EventArgs e)
		{
		}

		private void movieListSplitter_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Disposes the designer components, which hold the context menu and the tool tip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the video and its controller on the left, and the filter and search
		/// fields, the virtual log list and the collapsible movie list on the right, with the
		/// control event wiring.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FF14TextReader.MovieViewerDialog));
			this.spMain = new System.Windows.Forms.SplitContainer();
			this.spMovie = new System.Windows.Forms.SplitContainer();
			this.mfPlayerPanel = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lbRate = new System.Windows.Forms.Label();
			this.lbPlayTime = new System.Windows.Forms.Label();
			this.spLog = new System.Windows.Forms.SplitContainer();
			this.cbLogType = new System.Windows.Forms.ComboBox();
			this.btnSearchNext = new System.Windows.Forms.Button();
			this.btnSearchPrev = new System.Windows.Forms.Button();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.tbFilter = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.logListSplitter = new System.Windows.Forms.SplitContainer();
			this.movieListSplitter = new System.Windows.Forms.SplitContainer();
			this.radMovieStoreList = new System.Windows.Forms.RadioButton();
			this.radMovieTmpList = new System.Windows.Forms.RadioButton();
			this.btnListToggle = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.lbMovieList = new System.Windows.Forms.ListBox();
			this.cmMovieSelector = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmiPlay = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiStore = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.movieToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.movieSeekBar = new FF14TextReader.SeekBar();
			this.pbMovieSpeedDown = new FF14TextReader.PictureButton();
			this.pbMovieSpeedUp = new FF14TextReader.PictureButton();
			this.pbMovieFastForwardScrub = new FF14TextReader.PictureButton();
			this.pbMoviePlay = new FF14TextReader.PictureButton();
			this.pbMoviePause = new FF14TextReader.PictureButton();
			this.pbMovieFastRewindScrub = new FF14TextReader.PictureButton();
			this.lvLog = new FF14TextReader.ExListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			((System.ComponentModel.ISupportInitialize)this.spMain).BeginInit();
			this.spMain.Panel1.SuspendLayout();
			this.spMain.Panel2.SuspendLayout();
			this.spMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.spMovie).BeginInit();
			this.spMovie.Panel1.SuspendLayout();
			this.spMovie.Panel2.SuspendLayout();
			this.spMovie.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.spLog).BeginInit();
			this.spLog.Panel1.SuspendLayout();
			this.spLog.Panel2.SuspendLayout();
			this.spLog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.logListSplitter).BeginInit();
			this.logListSplitter.Panel1.SuspendLayout();
			this.logListSplitter.Panel2.SuspendLayout();
			this.logListSplitter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.movieListSplitter).BeginInit();
			this.movieListSplitter.Panel1.SuspendLayout();
			this.movieListSplitter.Panel2.SuspendLayout();
			this.movieListSplitter.SuspendLayout();
			this.cmMovieSelector.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pbMovieSpeedDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pbMovieSpeedUp).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pbMovieFastForwardScrub).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pbMoviePlay).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pbMoviePause).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pbMovieFastRewindScrub).BeginInit();
			base.SuspendLayout();
			this.spMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spMain.Location = new System.Drawing.Point(0, 0);
			this.spMain.Name = "spMain";
			this.spMain.Panel1.Controls.Add(this.spMovie);
			this.spMain.Panel2.Controls.Add(this.spLog);
			this.spMain.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.spMain.Size = new System.Drawing.Size(808, 503);
			this.spMain.SplitterDistance = 460;
			this.spMain.TabIndex = 0;
			this.spMovie.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spMovie.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.spMovie.IsSplitterFixed = true;
			this.spMovie.Location = new System.Drawing.Point(0, 0);
			this.spMovie.Name = "spMovie";
			this.spMovie.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.spMovie.Panel1.BackColor = System.Drawing.Color.Black;
			this.spMovie.Panel1.Controls.Add(this.mfPlayerPanel);
			this.spMovie.Panel2.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.spMovie.Panel2.Controls.Add(this.tableLayoutPanel1);
			this.spMovie.Size = new System.Drawing.Size(460, 503);
			this.spMovie.SplitterDistance = 439;
			this.spMovie.TabIndex = 0;
			this.mfPlayerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mfPlayerPanel.Location = new System.Drawing.Point(0, 0);
			this.mfPlayerPanel.Name = "mfPlayerPanel";
			this.mfPlayerPanel.Size = new System.Drawing.Size(460, 439);
			this.mfPlayerPanel.TabIndex = 0;
			this.mfPlayerPanel.Resize += new System.EventHandler(mfPlayerPanel_Resize);
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120f));
			this.tableLayoutPanel1.Controls.Add(this.movieSeekBar, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.lbPlayTime, 1, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(460, 60);
			this.tableLayoutPanel1.TabIndex = 13;
			this.panel1.Controls.Add(this.pbMovieSpeedDown);
			this.panel1.Controls.Add(this.lbRate);
			this.panel1.Controls.Add(this.pbMovieSpeedUp);
			this.panel1.Controls.Add(this.pbMovieFastForwardScrub);
			this.panel1.Controls.Add(this.pbMoviePlay);
			this.panel1.Controls.Add(this.pbMoviePause);
			this.panel1.Controls.Add(this.pbMovieFastRewindScrub);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 20);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(340, 40);
			this.panel1.TabIndex = 27;
			this.lbRate.AutoSize = true;
			this.lbRate.ForeColor = System.Drawing.Color.White;
			this.lbRate.Location = new System.Drawing.Point(217, 2);
			this.lbRate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lbRate.Name = "lbRate";
			this.lbRate.Size = new System.Drawing.Size(35, 12);
			this.lbRate.TabIndex = 28;
			this.lbRate.Text = "x 1.00";
			this.lbRate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbPlayTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lbPlayTime.AutoSize = true;
			this.lbPlayTime.ForeColor = System.Drawing.Color.White;
			this.lbPlayTime.Location = new System.Drawing.Point(358, 23);
			this.lbPlayTime.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lbPlayTime.Name = "lbPlayTime";
			this.lbPlayTime.Size = new System.Drawing.Size(99, 12);
			this.lbPlayTime.TabIndex = 22;
			this.lbPlayTime.Text = "01:23:45 / 01:23:45";
			this.lbPlayTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.spLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spLog.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.spLog.IsSplitterFixed = true;
			this.spLog.Location = new System.Drawing.Point(0, 0);
			this.spLog.Name = "spLog";
			this.spLog.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.spLog.Panel1.Controls.Add(this.cbLogType);
			this.spLog.Panel1.Controls.Add(this.btnSearchNext);
			this.spLog.Panel1.Controls.Add(this.btnSearchPrev);
			this.spLog.Panel1.Controls.Add(this.tbSearch);
			this.spLog.Panel1.Controls.Add(this.tbFilter);
			this.spLog.Panel1.Controls.Add(this.label2);
			this.spLog.Panel1.Controls.Add(this.label1);
			this.spLog.Panel2.Controls.Add(this.logListSplitter);
			this.spLog.Size = new System.Drawing.Size(341, 503);
			this.spLog.SplitterDistance = 64;
			this.spLog.TabIndex = 0;
			this.cbLogType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLogType.FormattingEnabled = true;
			this.cbLogType.Items.AddRange(new object[4]
			{
				"全種別",
				"敵の技",
				"討伐",
				"詳細"
			});
			this.cbLogType.Location = new System.Drawing.Point(223, 10);
			this.cbLogType.Name = "cbLogType";
			this.cbLogType.Size = new System.Drawing.Size(59, 20);
			this.cbLogType.TabIndex = 7;
			this.movieToolTip.SetToolTip(this.cbLogType, "表示するログの種類を選択します");
			this.cbLogType.SelectedIndexChanged += new System.EventHandler(cbLogType_SelectedIndexChanged);
			this.btnSearchNext.Enabled = false;
			this.btnSearchNext.Location = new System.Drawing.Point(252, 37);
			this.btnSearchNext.Name = "btnSearchNext";
			this.btnSearchNext.Size = new System.Drawing.Size(23, 23);
			this.btnSearchNext.TabIndex = 6;
			this.btnSearchNext.Text = ">";
			this.btnSearchNext.UseVisualStyleBackColor = true;
			this.btnSearchNext.Click += new System.EventHandler(btnSearchNext_Click);
			this.btnSearchPrev.Enabled = false;
			this.btnSearchPrev.Location = new System.Drawing.Point(223, 37);
			this.btnSearchPrev.Name = "btnSearchPrev";
			this.btnSearchPrev.Size = new System.Drawing.Size(23, 23);
			this.btnSearchPrev.TabIndex = 5;
			this.btnSearchPrev.Text = "<";
			this.btnSearchPrev.UseVisualStyleBackColor = true;
			this.btnSearchPrev.Click += new System.EventHandler(btnSearchPrev_Click);
			this.tbSearch.Enabled = false;
			this.tbSearch.Location = new System.Drawing.Point(54, 39);
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Size = new System.Drawing.Size(163, 19);
			this.tbSearch.TabIndex = 3;
			this.movieToolTip.SetToolTip(this.tbSearch, "キーワードでログを検索します");
			this.tbSearch.TextChanged += new System.EventHandler(tbSearch_TextChanged);
			this.tbFilter.Enabled = false;
			this.tbFilter.Location = new System.Drawing.Point(54, 10);
			this.tbFilter.Name = "tbFilter";
			this.tbFilter.Size = new System.Drawing.Size(163, 19);
			this.tbFilter.TabIndex = 2;
			this.movieToolTip.SetToolTip(this.tbFilter, "入力したテキストに含まれるログだけを表示します");
			this.tbFilter.TextChanged += new System.EventHandler(tbFilter_TextChanged);
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "検索";
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "フィルタ";
			this.logListSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logListSplitter.Location = new System.Drawing.Point(0, 0);
			this.logListSplitter.Name = "logListSplitter";
			this.logListSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.logListSplitter.Panel1.Controls.Add(this.lvLog);
			this.logListSplitter.Panel2.Controls.Add(this.movieListSplitter);
			this.logListSplitter.Size = new System.Drawing.Size(341, 435);
			this.logListSplitter.SplitterDistance = 328;
			this.logListSplitter.TabIndex = 1;
			this.logListSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(logListSplitter_SplitterMoved);
			this.movieListSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.movieListSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.movieListSplitter.IsSplitterFixed = true;
			this.movieListSplitter.Location = new System.Drawing.Point(0, 0);
			this.movieListSplitter.Name = "movieListSplitter";
			this.movieListSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.movieListSplitter.Panel1.BackColor = System.Drawing.Color.Gray;
			this.movieListSplitter.Panel1.Controls.Add(this.radMovieStoreList);
			this.movieListSplitter.Panel1.Controls.Add(this.radMovieTmpList);
			this.movieListSplitter.Panel1.Controls.Add(this.btnListToggle);
			this.movieListSplitter.Panel1.Controls.Add(this.label3);
			this.movieListSplitter.Panel2.Controls.Add(this.lbMovieList);
			this.movieListSplitter.Size = new System.Drawing.Size(341, 103);
			this.movieListSplitter.SplitterDistance = 25;
			this.movieListSplitter.TabIndex = 0;
			this.movieListSplitter.Move += new System.EventHandler(movieListSplitter_Move);
			this.movieListSplitter.Resize += new System.EventHandler(movieListSplitter_Resize);
			this.radMovieStoreList.AutoSize = true;
			this.radMovieStoreList.ForeColor = System.Drawing.Color.White;
			this.radMovieStoreList.Location = new System.Drawing.Point(154, 5);
			this.radMovieStoreList.Name = "radMovieStoreList";
			this.radMovieStoreList.Size = new System.Drawing.Size(71, 16);
			this.radMovieStoreList.TabIndex = 3;
			this.radMovieStoreList.TabStop = true;
			this.radMovieStoreList.Text = "永続保存";
			this.radMovieStoreList.UseVisualStyleBackColor = true;
			this.radMovieStoreList.CheckedChanged += new System.EventHandler(radMovieStoreList_CheckedChanged);
			this.radMovieTmpList.AutoSize = true;
			this.radMovieTmpList.ForeColor = System.Drawing.Color.White;
			this.radMovieTmpList.Location = new System.Drawing.Point(77, 5);
			this.radMovieTmpList.Name = "radMovieTmpList";
			this.radMovieTmpList.Size = new System.Drawing.Size(71, 16);
			this.radMovieTmpList.TabIndex = 2;
			this.radMovieTmpList.TabStop = true;
			this.radMovieTmpList.Text = "一時保存";
			this.radMovieTmpList.UseVisualStyleBackColor = true;
			this.radMovieTmpList.CheckedChanged += new System.EventHandler(radMovieTmpList_CheckedChanged);
			this.btnListToggle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnListToggle.Font = new System.Drawing.Font("MS UI Gothic", 6f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
			this.btnListToggle.Image = FF14TextReader.Properties.Resources.btn_list_open;
			this.btnListToggle.Location = new System.Drawing.Point(318, 0);
			this.btnListToggle.Name = "btnListToggle";
			this.btnListToggle.Size = new System.Drawing.Size(23, 25);
			this.btnListToggle.TabIndex = 1;
			this.btnListToggle.UseVisualStyleBackColor = true;
			this.btnListToggle.Click += new System.EventHandler(btnListToggle_Click);
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 128);
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(3, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(58, 12);
			this.label3.TabIndex = 0;
			this.label3.Text = "動画リスト";
			this.lbMovieList.ContextMenuStrip = this.cmMovieSelector;
			this.lbMovieList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbMovieList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbMovieList.FormattingEnabled = true;
			this.lbMovieList.ItemHeight = 12;
			this.lbMovieList.Location = new System.Drawing.Point(0, 0);
			this.lbMovieList.Name = "lbMovieList";
			this.lbMovieList.Size = new System.Drawing.Size(341, 74);
			this.lbMovieList.TabIndex = 0;
			this.lbMovieList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(lbMovieList_DrawItem);
			this.lbMovieList.DoubleClick += new System.EventHandler(lbMovieList_DoubleClick);
			this.cmMovieSelector.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.cmMovieSelector.Items.AddRange(new System.Windows.Forms.ToolStripItem[3]
			{
				this.tsmiPlay,
				this.tsmiStore,
				this.tsmiDelete
			});
			this.cmMovieSelector.Name = "cmMovieSelector";
			this.cmMovieSelector.Size = new System.Drawing.Size(170, 70);
			this.cmMovieSelector.Opening += new System.ComponentModel.CancelEventHandler(cmMovieSelector_Opening);
			this.tsmiPlay.Name = "tsmiPlay";
			this.tsmiPlay.Size = new System.Drawing.Size(169, 22);
			this.tsmiPlay.Text = "再生(&P)";
			this.tsmiPlay.Click += new System.EventHandler(tsmiPlay_Click);
			this.tsmiStore.Name = "tsmiStore";
			this.tsmiStore.Size = new System.Drawing.Size(169, 22);
			this.tsmiStore.Text = "永続保存に移動(&S)";
			this.tsmiStore.Click += new System.EventHandler(tsmiStore_Click);
			this.tsmiDelete.Name = "tsmiDelete";
			this.tsmiDelete.Size = new System.Drawing.Size(169, 22);
			this.tsmiDelete.Text = "削除(&D)";
			this.tsmiDelete.Click += new System.EventHandler(tsmiDelete_Click);
			this.movieSeekBar.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.movieSeekBar.BarActiveColor = System.Drawing.Color.Red;
			this.movieSeekBar.BarBottom = 12;
			this.movieSeekBar.BarInactiveColor = System.Drawing.Color.Gray;
			this.movieSeekBar.BarMarginLeft = 0;
			this.movieSeekBar.BarMarginRight = 0;
			this.movieSeekBar.BarTop = 4;
			this.tableLayoutPanel1.SetColumnSpan(this.movieSeekBar, 2);
			this.movieSeekBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.movieSeekBar.Enabled = false;
			this.movieSeekBar.Location = new System.Drawing.Point(4, 4);
			this.movieSeekBar.Margin = new System.Windows.Forms.Padding(4);
			this.movieSeekBar.Max = 100L;
			this.movieSeekBar.Min = 0L;
			this.movieSeekBar.Name = "movieSeekBar";
			this.movieSeekBar.Size = new System.Drawing.Size(452, 12);
			this.movieSeekBar.TabIndex = 13;
			this.movieSeekBar.Value = 0L;
			this.movieSeekBar.StartScrab += new System.EventHandler<FF14TextReader.GenericEventArgs>(movieSeekBar_StartScrub);
			this.movieSeekBar.Scrab += new System.EventHandler<FF14TextReader.GenericEventArgs>(movieSeekBar_Scrub);
			this.movieSeekBar.EndScrab += new System.EventHandler<FF14TextReader.GenericEventArgs>(movieSeekBar_EndScrub);
			this.pbMovieSpeedDown.ContinualActivateInterval = 100;
			this.pbMovieSpeedDown.ContinualStartInterval = 1000;
			this.pbMovieSpeedDown.Enabled = false;
			this.pbMovieSpeedDown.Image = FF14TextReader.Properties.Resources.mbtn2_rwd;
			this.pbMovieSpeedDown.IsContinualPress = false;
			this.pbMovieSpeedDown.Location = new System.Drawing.Point(198, 16);
			this.pbMovieSpeedDown.Name = "pbMovieSpeedDown";
			this.pbMovieSpeedDown.PressedImage = FF14TextReader.Properties.Resources.mbtn2_rwd_down;
			this.pbMovieSpeedDown.Size = new System.Drawing.Size(32, 16);
			this.pbMovieSpeedDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbMovieSpeedDown.TabIndex = 29;
			this.pbMovieSpeedDown.TabStop = false;
			this.movieToolTip.SetToolTip(this.pbMovieSpeedDown, "再生速度ダウン：CTRL+↓");
			this.pbMovieSpeedDown.Press += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieSpeedDown_Press);
			this.pbMovieSpeedUp.ContinualActivateInterval = 100;
			this.pbMovieSpeedUp.ContinualStartInterval = 1000;
			this.pbMovieSpeedUp.Enabled = false;
			this.pbMovieSpeedUp.Image = FF14TextReader.Properties.Resources.mbtn2_fwd;
			this.pbMovieSpeedUp.IsContinualPress = false;
			this.pbMovieSpeedUp.Location = new System.Drawing.Point(237, 16);
			this.pbMovieSpeedUp.Name = "pbMovieSpeedUp";
			this.pbMovieSpeedUp.PressedImage = FF14TextReader.Properties.Resources.mbtn2_fwd_down;
			this.pbMovieSpeedUp.Size = new System.Drawing.Size(32, 16);
			this.pbMovieSpeedUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbMovieSpeedUp.TabIndex = 27;
			this.pbMovieSpeedUp.TabStop = false;
			this.movieToolTip.SetToolTip(this.pbMovieSpeedUp, "再生速度アップ：CTRL+↑");
			this.pbMovieSpeedUp.Press += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieSpeedUp_Press);
			this.pbMovieFastForwardScrub.ContinualActivateInterval = 100;
			this.pbMovieFastForwardScrub.ContinualStartInterval = 100;
			this.pbMovieFastForwardScrub.Enabled = false;
			this.pbMovieFastForwardScrub.Image = FF14TextReader.Properties.Resources.mbtn2_fwd;
			this.pbMovieFastForwardScrub.IsContinualPress = true;
			this.pbMovieFastForwardScrub.Location = new System.Drawing.Point(132, 0);
			this.pbMovieFastForwardScrub.Name = "pbMovieFastForwardScrub";
			this.pbMovieFastForwardScrub.PressedImage = FF14TextReader.Properties.Resources.mbtn2_fwd_down;
			this.pbMovieFastForwardScrub.Size = new System.Drawing.Size(32, 32);
			this.pbMovieFastForwardScrub.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbMovieFastForwardScrub.TabIndex = 26;
			this.pbMovieFastForwardScrub.TabStop = false;
			this.movieToolTip.SetToolTip(this.pbMovieFastForwardScrub, "早送り：CTRL+→");
			this.pbMovieFastForwardScrub.Press += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieFastForwardScrub_Press);
			this.pbMovieFastForwardScrub.PressStart += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieFastForwardScrub_PressStart);
			this.pbMovieFastForwardScrub.PressEnd += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieFastForwardScrub_PressEnd);
			this.pbMoviePlay.ContinualActivateInterval = 100;
			this.pbMoviePlay.ContinualStartInterval = 1000;
			this.pbMoviePlay.Enabled = false;
			this.pbMoviePlay.Image = FF14TextReader.Properties.Resources.mbtn2_play;
			this.pbMoviePlay.IsContinualPress = false;
			this.pbMoviePlay.Location = new System.Drawing.Point(3, 0);
			this.pbMoviePlay.Name = "pbMoviePlay";
			this.pbMoviePlay.PressedImage = FF14TextReader.Properties.Resources.mbtn2_play_down;
			this.pbMoviePlay.Size = new System.Drawing.Size(32, 32);
			this.pbMoviePlay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbMoviePlay.TabIndex = 25;
			this.pbMoviePlay.TabStop = false;
			this.movieToolTip.SetToolTip(this.pbMoviePlay, "再生：CTRL+SPACE");
			this.pbMoviePlay.Press += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMoviePlay_Press);
			this.pbMoviePause.ContinualActivateInterval = 100;
			this.pbMoviePause.ContinualStartInterval = 1000;
			this.pbMoviePause.Enabled = false;
			this.pbMoviePause.Image = FF14TextReader.Properties.Resources.mbtn2_pause;
			this.pbMoviePause.IsContinualPress = false;
			this.pbMoviePause.Location = new System.Drawing.Point(94, 0);
			this.pbMoviePause.Name = "pbMoviePause";
			this.pbMoviePause.PressedImage = FF14TextReader.Properties.Resources.mbtn2_pause_down;
			this.pbMoviePause.Size = new System.Drawing.Size(32, 32);
			this.pbMoviePause.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbMoviePause.TabIndex = 24;
			this.pbMoviePause.TabStop = false;
			this.movieToolTip.SetToolTip(this.pbMoviePause, "一時停止：CTRL+SPACE");
			this.pbMoviePause.Press += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMoviePause_Press);
			this.pbMovieFastRewindScrub.ContinualActivateInterval = 100;
			this.pbMovieFastRewindScrub.ContinualStartInterval = 100;
			this.pbMovieFastRewindScrub.Enabled = false;
			this.pbMovieFastRewindScrub.Image = FF14TextReader.Properties.Resources.mbtn2_rwd;
			this.pbMovieFastRewindScrub.IsContinualPress = true;
			this.pbMovieFastRewindScrub.Location = new System.Drawing.Point(56, 0);
			this.pbMovieFastRewindScrub.Name = "pbMovieFastRewindScrub";
			this.pbMovieFastRewindScrub.PressedImage = FF14TextReader.Properties.Resources.mbtn2_rwd_down;
			this.pbMovieFastRewindScrub.Size = new System.Drawing.Size(32, 32);
			this.pbMovieFastRewindScrub.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbMovieFastRewindScrub.TabIndex = 23;
			this.pbMovieFastRewindScrub.TabStop = false;
			this.movieToolTip.SetToolTip(this.pbMovieFastRewindScrub, "巻戻し：CTRL+←");
			this.pbMovieFastRewindScrub.Press += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieFastRewindScrub_Press);
			this.pbMovieFastRewindScrub.PressStart += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieFastRewindScrub_PressStart);
			this.pbMovieFastRewindScrub.PressEnd += new System.EventHandler<FF14TextReader.PictureButtonEventArgs>(pbMovieFastRewindScrub_PressEnd);
			this.lvLog.BackColor = System.Drawing.Color.Black;
			this.lvLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[2]
			{
				this.columnHeader1,
				this.columnHeader2
			});
			this.lvLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvLog.FullRowSelect = true;
			this.lvLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvLog.HideSelection = false;
			this.lvLog.Location = new System.Drawing.Point(0, 0);
			this.lvLog.Name = "lvLog";
			this.lvLog.Size = new System.Drawing.Size(341, 328);
			this.lvLog.TabIndex = 0;
			this.movieToolTip.SetToolTip(this.lvLog, "ダブルクリックで指定したログの時間に動画を移動します");
			this.lvLog.UseCompatibleStateImageBehavior = false;
			this.lvLog.View = System.Windows.Forms.View.Details;
			this.lvLog.VirtualMode = true;
			this.lvLog.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(lvLog_RetrieveVirtualItem);
			this.lvLog.DoubleClick += new System.EventHandler(lvLog_DoubleClick);
			this.lvLog.Resize += new System.EventHandler(lvLog_Resize);
			this.columnHeader1.Text = "Time";
			this.columnHeader2.Text = "Message";
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(808, 503);
			base.Controls.Add(this.spMain);
			base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.Name = "MovieViewerDialog";
			this.Text = "動画再生";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(MovieViewerDialog_FormClosing);
			base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(MovieViewerDialog_FormClosed);
			base.Load += new System.EventHandler(MovieViewerDialog_Load);
			base.KeyDown += new System.Windows.Forms.KeyEventHandler(MovieViewerDialog_KeyDown);
			base.KeyUp += new System.Windows.Forms.KeyEventHandler(MovieViewerDialog_KeyUp);
			this.spMain.Panel1.ResumeLayout(false);
			this.spMain.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.spMain).EndInit();
			this.spMain.ResumeLayout(false);
			this.spMovie.Panel1.ResumeLayout(false);
			this.spMovie.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.spMovie).EndInit();
			this.spMovie.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.spLog.Panel1.ResumeLayout(false);
			this.spLog.Panel1.PerformLayout();
			this.spLog.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.spLog).EndInit();
			this.spLog.ResumeLayout(false);
			this.logListSplitter.Panel1.ResumeLayout(false);
			this.logListSplitter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.logListSplitter).EndInit();
			this.logListSplitter.ResumeLayout(false);
			this.movieListSplitter.Panel1.ResumeLayout(false);
			this.movieListSplitter.Panel1.PerformLayout();
			this.movieListSplitter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.movieListSplitter).EndInit();
			this.movieListSplitter.ResumeLayout(false);
			this.cmMovieSelector.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.pbMovieSpeedDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pbMovieSpeedUp).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pbMovieFastForwardScrub).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pbMoviePlay).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pbMoviePause).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pbMovieFastRewindScrub).EndInit();
			base.ResumeLayout(false);
		}
	}
}
