/*
 * Fills the About dialog when it loads. It shows the driver's product name and the version of the
 * executing assembly, then the cell software's version and year, which CIMDLL is given as two
 * StringBuilders of capacity 256 and which are read back after the calls.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Shows this driver's name and version, and the cell software's version and year from
    /// OCVersion.dll.
    /// </summary>
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            StringBuilder version = new StringBuilder(256);
            StringBuilder year = new StringBuilder(256);
            CIMDLL.GetVersionOC(version);
            CIMDLL.GetVersionYearOC(year);
            labelProductName.Text = Application.ProductName;
            labelVersion.Text = String.Format("Version {0}", Assembly.GetExecutingAssembly().GetName().Version);
            labelCIMVersion.Text = String.Format("OpenCIM version {0}, {1}", version, year);
        }
    }
}
