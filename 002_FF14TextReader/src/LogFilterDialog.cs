/*
 * Shows one check box per name in the default LogTypeFilter, ticking those found in the current
 * setting. OK joins the ticked names with commas, stores them and saves the configuration. Cancel
 * closes without saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FF14TextReader {
	/// <summary>
	/// ログ種別の詳細フィルタ。OKで選んだ種別をConfig.LogTypeFilterに保存します。
	/// </summary>
	public class LogFilterDialog : Form {

		private MainForm mainForm;

		private FlowLayoutPanel flpTypes;

		private Button btnOK;

		private Button btnCancel;

		public LogFilterDialog(MainForm mainForm) {
			this.mainForm = mainForm;
			InitializeComponent();

			// 既定値の一覧を選択肢にし、現在の設定にあるものにチェックを付ける
			List<string> current = new List<string>(mainForm.Config.LogTypeFilter.Split(','));
			// Choices come only from the defaults, so a name present in the current setting but
			// not among the defaults gets no box and is dropped on OK.
			foreach(string name in new Configure().LogTypeFilter.Split(',')) {
				flpTypes.Controls.Add(new CheckBox() { Text = name, AutoSize = true, Checked = current.Contains(name) });
			}
		}

		private void btnOK_Click(object sender, EventArgs e) {
			List<string> names = new List<string>();
			foreach(CheckBox cb in flpTypes.Controls) {
				if(cb.Checked) {
					names.Add(cb.Text);
				}
			}
			// With no box ticked, this stores an empty string.
			mainForm.Config.LogTypeFilter = string.Join(",", names);
			mainForm.Config.SaveXMLConfigure();
			// Setting DialogResult closes the modal dialog and makes ShowDialog return OK.
			this.DialogResult = DialogResult.OK;
		}

		private void InitializeComponent() {
			this.flpTypes = new FlowLayoutPanel();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.flpTypes.FlowDirection = FlowDirection.TopDown;
			this.flpTypes.Location = new System.Drawing.Point(12, 12);
			this.flpTypes.Name = "flpTypes";
			this.flpTypes.Size = new System.Drawing.Size(260, 240);
			this.btnOK.Location = new System.Drawing.Point(116, 262);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(197, 262);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "キャンセル";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(284, 297);
			this.Controls.Add(this.flpTypes);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LogFilterDialog";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "ログ種別";
			this.ResumeLayout(false);
		}
	}
}
