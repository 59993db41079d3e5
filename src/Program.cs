using System;
using System.Windows.Forms;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, so it comes ahead of constructing MainWindow.
            Application.SetCompatibleTextRenderingDefault(false);

            MainWindow window = new MainWindow();

            // Blocks on the UI message loop until the main window closes.
            Application.Run(window);
        }
    }
}
