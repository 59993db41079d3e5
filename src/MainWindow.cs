/*
 * Hosts the RFID device driver in a window and implements ILogger, so the driver can write
 * timestamped lines into two list boxes from any thread. Load fills the mode combo, builds the
 * DeviceDriver with the lookup table path, and only then clears isInit. Once isInit is false, each
 * change of the combo selection rebuilds the driver in the chosen mode. The GUIxxxMode methods
 * show or hide the controls for a mode and select its combo entry, which raises the same selection
 * handler. Closing the form terminates the driver.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    public partial class MainWindow : Form, ILogger
    {
        DeviceDriver _deviceDriver;
        /// <summary>
        /// The order must match the numeric values of DeviceDriver.DDModes, because combo indexes
        /// are cast to modes and modes back to indexes.
        /// </summary>
        String[] _modes = { RFIDStrings.Real, RFIDStrings.StandaloneMode, RFIDStrings.Simulation, RFIDStrings.Manual };
        /// <summary>
        /// While true, combo selection changes only adjust the GUI and do not rebuild the driver;
        /// this covers any selection made before or during the DeviceDriver constructor.
        /// </summary>
        bool isInit;

        public MainWindow()
        {
            InitializeComponent();
            _deviceDriver = null;
            isInit = true;
        }

        private void MainWindow_Load(object sender, EventArgs e)
        {
            // The items are added before the driver is created so that ComboSelectMode can find
            // the mode's index when it is called.
            comboBoxControlMode.Items.AddRange(_modes);
            _deviceDriver = new DeviceDriver(this, GetLookupTableFilePath());
            isInit = false;
            this.Text = string.Format(RFIDStrings.RFIDDriverTitle, _deviceDriver.DeviceID);
        }

        private void CreateDeviceDriverByModes(DeviceDriver.DDModes ddModes)
        {
                _deviceDriver.CreateDeviceDriver(ddModes);
        }

        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Terminate errors are shown but not rethrown, and the field is nulled either way, so
            // the form still closes.
            if (_deviceDriver != null)
            {
                try
                {
                    _deviceDriver.Terminate();
                }
                catch (Exception ex)
                {
                    string msg = ex.ToString();
                    MessageBox.Show(msg, Application.ProductName);
                }
                _deviceDriver = null;
            }
        }

        #region ILogger implementation
        /// <summary>
        /// The four logger methods marshal to the UI thread with the synchronous Invoke when called
        /// from another thread, so the caller waits until the list box has changed.
        /// </summary>
        public void LogDeviceMessage(string text)
        {
            if (listBoxDeviceLog.InvokeRequired == true)
                this.Invoke((EventHandler)((object sender, EventArgs a) => AddItemToListBox(listBoxDeviceLog, text)));
            else
                AddItemToListBox(listBoxDeviceLog, text);
        }

        public void ClearDeviceMessageLog()
        {
            if (listBoxDeviceLog.InvokeRequired == true)
                this.Invoke((EventHandler)((object sender, EventArgs a) => CleanListBox(listBoxDeviceLog)));
            else
                CleanListBox(listBoxDeviceLog);
        }

        public void LogCIMMessage(string text)
        {
            if (listBoxCIMLog.InvokeRequired == true)
                this.Invoke((EventHandler)((object sender, EventArgs a) => AddItemToListBox(listBoxCIMLog, text)));
            else
                AddItemToListBox(listBoxCIMLog, text);
        }
        
        public void ClearCIMMessageLog()
        {
            if (listBoxCIMLog.InvokeRequired == true)
                this.Invoke((EventHandler)((object sender, EventArgs a) => CleanListBox(listBoxCIMLog)));
            else
                CleanListBox(listBoxCIMLog);
        }
        #endregion

        //helper to add new item to log
        private void AddItemToListBox(ListBox listBox, string text)
        {
            // For example, text "tag read" at 14:05:09 becomes "14:05:09 tag read".
            string msg = String.Format("{0} {1}", DateTime.Now.ToString("HH:mm:ss"), text);
            listBox.Items.Add(msg);
            // Selecting the last item scrolls the newest entry into view.
            listBox.SelectedIndex = listBox.Items.Count - 1;
        }

        //helper to clean list box - clear all items
        private void CleanListBox(ListBox listBox)
        {
            listBox.Items.Clear();
        }

        /// <summary>
        /// PASS and FAIL are visible only after GUIManualMode, and they pass a boolean result
        /// through the driver.
        /// </summary>
        private void PassBtn_Click(object sender, EventArgs e)
        {
            _deviceDriver.SendResultToManager(true);
        }

        private void FailBtn_Click(object sender, EventArgs e)
        {
            _deviceDriver.SendResultToManager(false);
        }

        private void templatesLookupTableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //closing connection to RFID reader in order to prevent MAGNET tag reading 
            //which will update UID list in lookup table
            string lookupTablePath = GetLookupTableFilePath();
            // The connection is closed before the table is loaded and reopened only after the
            // dialog has closed and the table has been reloaded, so no tag is read while the table
            // is being edited.
            _deviceDriver.CloseRFIDConnection();
            TemplatesLookupTable tlt = _deviceDriver.CreateAndLoadLookupTable(lookupTablePath);

            using (TemplateLookupTableWindows templateLookupTable = new TemplateLookupTableWindows(tlt))
                templateLookupTable.ShowDialog();
            //save current state and reload lookup table to driver
            _deviceDriver.LoadLookupTable(lookupTablePath);
            _deviceDriver.CreateRFIDConnection();
        }

        private string GetLookupTableFilePath()
        {
            // With the current directory C:\a\b\bin, the tokens are [C:, a, b, bin]. The first
            // three are joined with trailing separators, giving C:\a\b\ plus the file name.
            string[] tokens = Directory.GetCurrentDirectory().Split(Path.DirectorySeparatorChar);
            int len = tokens.GetLength(0);
            len -= 1;//excl. last dir (Debug/x64/Release..)
            StringBuilder directory = new StringBuilder();
            for (int i = 0; i < len; i++)
            {
                directory.Append(tokens[i]);
                directory.Append(Path.DirectorySeparatorChar); //using the path separator for windows only for now
            }
            return Path.Combine(directory.ToString(), RFIDStrings.TemplatesLookupTableFileName);
        }

        public void ComboSelectMode(DeviceDriver.DDModes mode)
        {
            int num = (int)mode;
            // If the combo has not been filled yet, or the mode has no entry, the selection is
            // left unchanged.
            if (num < comboBoxControlMode.Items.Count) 
            {
                comboBoxControlMode.SelectedIndex = num;
            }
        }

        /// <summary>
        /// REAL and STANDALONE enable the lookup table menu and hide both the manual buttons and
        /// the failure rate.
        /// </summary>
        public void GUIRealMode()
        {
            this.templatesLookupTableToolStripMenuItem.Enabled = true;
            this.PassBtn.Visible = false;
            this.FailBtn.Visible = false;
            this.labelFailureRate.Visible = false;
            this.textBoxFailureRate.Visible = false;
            ComboSelectMode(DeviceDriver.DDModes.REAL);
        }
        
        public void GUIStandaloneMode()
        {
            this.templatesLookupTableToolStripMenuItem.Enabled = true;
            this.PassBtn.Visible = false;
            this.FailBtn.Visible = false;
            this.labelFailureRate.Visible = false;
            this.textBoxFailureRate.Visible = false;
            ComboSelectMode(DeviceDriver.DDModes.STANDALONE);
        }
        /// <summary>
        /// SIMULATION shows the failure rate fields and disables the lookup table menu.
        /// </summary>
        public void GUISimulationMode()
        {
            this.templatesLookupTableToolStripMenuItem.Enabled = false;
            this.PassBtn.Visible = false;
            this.FailBtn.Visible = false;
            this.labelFailureRate.Visible = true;
            this.textBoxFailureRate.Visible = true;
            ComboSelectMode(DeviceDriver.DDModes.SIMULATION);
        }
        /// <summary>
        /// MANUAL shows only the PASS and FAIL buttons.
        /// </summary>
        public void GUIManualMode()
        {
            this.templatesLookupTableToolStripMenuItem.Enabled = false;
            this.PassBtn.Visible = true;
            this.FailBtn.Visible = true;
            this.labelFailureRate.Visible = false;
            this.textBoxFailureRate.Visible = false;
            ComboSelectMode(DeviceDriver.DDModes.MANUAL);
        }

        public void SetFailureRate(string percentage)
        {
            this.textBoxFailureRate.Text = percentage;
        }
        public void SetStatusIPAddress(string address)
        {
            this.toolStripStatusLabelIPAddress.Text = address;
        }

        public void SetStatusCommportSetting(string setting)
        {
            this.toolStripStatusLabelCommport.Text = setting;
        }

        public void SetStatusWarning(string message)
        {
            this.toolStripStatusLabelWarning.Text = message;
        }

        private void comboBoxControlMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index is treated as a DDModes value, using the same positional mapping
            // as _modes.
            if (comboBoxControlMode.SelectedIndex < _modes.Length)
            {
                var mode = (DeviceDriver.DDModes)comboBoxControlMode.SelectedIndex;
                if (mode == DeviceDriver.DDModes.REAL ||
                    mode == DeviceDriver.DDModes.STANDALONE)
                {
                    this.templatesLookupTableToolStripMenuItem.Enabled = true;
                }
                else
                {
                    this.templatesLookupTableToolStripMenuItem.Enabled = false;
                }
                // Each switch into simulation resets the displayed failure rate to "0" before the
                // driver is rebuilt.
                if (mode == DeviceDriver.DDModes.SIMULATION)
                {
                    this.textBoxFailureRate.Text = "0";
                } 
                // The driver is rebuilt only after Load has finished, so selections made during
                // start-up do not create a second driver.
                if (!isInit)
                    CreateDeviceDriverByModes(mode);
            }
        }

        private void OpenCIMHelpMenuItem_Click(object sender, EventArgs e)
        {
            Process proc = new Process();
            // The manual is looked up next to the executable, not in the current directory.
            proc.StartInfo.FileName = Path.Combine(Application.StartupPath, "OpenCIMUserManual.pdf");

            try
            {
                try
                {
                    proc.Start();
                }
                catch (System.ComponentModel.Win32Exception ex) when (ex.NativeErrorCode == 5 && Type.GetType("Mono.Runtime") != null)
                {
                    // Mono runs the document as a program and is denied: the desktop's opener starts its viewer.
                    Process.Start("xdg-open", "\"" + proc.StartInfo.FileName + "\"");
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // A Win32Exception from the direct start, other than the Mono case, ends up here,
                // and so does one from the xdg-open fallback. Both are shown as a warning box;
                // other exception types are not caught.
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void aboutRFIDDeviceDriverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The about form is modal and is disposed as soon as it closes.
            using (AboutForm about = new AboutForm())
                about.ShowDialog();
        }
    }
}
