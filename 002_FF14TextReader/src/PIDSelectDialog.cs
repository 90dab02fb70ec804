/*
 * Modal dialog for choosing a process ID. On load, a combo box is filled with an auto-select entry
 * (PID -1) followed by each ffxiv and ffxiv_dx11 process whose module could be read. The entry
 * matching PID is then preselected. On OK, the chosen entry's PID, or a positive number typed into
 * the box, is stored in PID and the dialog closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace FF14TextReader
{
    public partial class PIDSelectDialog : Form
    {
        /// <summary>
        /// Combo box entry: ToString gives the text the ComboBox shows, while PID carries the
        /// value.
        /// </summary>
        private class PIDObject
        {
            public int PID { get; set; }
            public string Text { get; set; }

            public override string ToString()
            {
                return this.Text;
            }
        }

        public int PID { get; set; }

        public PIDSelectDialog()
        {
            // -1 stands for the auto-select entry. A caller can set PID before showing the dialog
            // to preselect a process.
            this.PID = -1;

            InitializeComponent();
        }

        private void PIDSelectDialog_Load(object sender, EventArgs e)
        {
            var pidList = this.GetProcessObjectList();
            foreach (var pidObj in pidList)
            {
                cbPID.Items.Add(pidObj);
            }

            // If PID is not in the list, index stays 0 and the auto-select entry is chosen.
            var index = 0;
            for (int i=0; i<pidList.Count; i++)
            {
                if (this.PID == pidList[i].PID)
                {
                    index = i;
                    break;
                }
            }
            cbPID.SelectedIndex = index;
        }

        private List<PIDObject> GetProcessObjectList()
        {
            List<PIDObject> ret = new List<PIDObject>();
            ret.Add(new PIDObject() { PID = -1, Text = "自動選択" });

            var data = new ProcessData();
            data.Process = null;

            Process[] procs = Process.GetProcessesByName("ffxiv");
            if (procs != null)
            {
                foreach (var p in procs)
                {
                    AddProcessObject(ret, p);
                }
            }

            // Both process names are scanned, so the list order is auto-select, then ffxiv
            // entries, then ffxiv_dx11 entries.
            procs = Process.GetProcessesByName("ffxiv_dx11");
            if (procs != null)
            {
                foreach (var p in procs)
                {
                    AddProcessObject(ret, p);
                }

            }

            return ret;
        }

        /// <summary>
        /// Adds the process as "#PID (file name)" and disposes it. A process that has exited, or
        /// whose module cannot be read (no access, other bitness), is left out.
        /// </summary>
        private void AddProcessObject(List<PIDObject> ret, Process p)
        {
            try
            {
                string fileName = new FileInfo(p.MainModule.FileName).Name;
                ret.Add(new PIDObject() { PID = p.Id, Text = "#" + p.Id + " (" + fileName + ")" });
            }
            catch (Exception)
            {
            }
            finally
            {
                p.Dispose();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var index = cbPID.SelectedIndex;
            // SelectedIndex is -1 when the box holds typed text rather than a picked item.
            if (-1 == index)
            {
                //選択なしなら入力値チェック
                var text = cbPID.Text;
                var isValid = false;
                var pid = 0;
                // Only a positive integer passes. For "0", "-3" or "abc", a warning is shown and
                // the dialog stays open.
                if (Int32.TryParse(text, out pid) && pid > 0)
                {
                    isValid = true;
                }
                if (!isValid)
                {
                    MessageBox.Show("有効なプロセスIDを入力してください。", "確認",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                this.PID = pid;
            }
            else
            {
                var pidObj = (PIDObject)cbPID.SelectedItem;
                this.PID = pidObj.PID;
            }


            // Setting the form's DialogResult closes the modal dialog, and ShowDialog returns OK.
            this.btnOK.DialogResult = DialogResult.OK;
            this.DialogResult = DialogResult.OK;
        }
    }
}
