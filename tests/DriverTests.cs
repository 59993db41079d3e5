/*
 * Drives the driver's main window through its command-line modes and its TCP link to the manager,
 * with one Cell fixture per test that the using block disposes. Each test starts the driver with a
 * mode switch and then checks status labels, list-box logs and controls, reading UI state through
 * Cell.OnUI so controls are touched on their own thread. Manager traffic goes both ways: Received
 * takes the next message the driver sent, and SendToDriver writes one to the driver's listener.
 * Most tests call Received right after Start to consume the INITC greeting, so later asserts see
 * only the reply under test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace Dranolix.OpenCIM.DeviceDrivers.Tests
{
    /// <summary>The start, the manager link and the QC modes that need no reader (jobs 1, 2, 3, 5, 7, 11).</summary>
    public class DriverTests
    {
        [Fact]
        public void StartShowsModeStatusAndWritesMapIni()
        {
            using (var cell = new Cell(true))
            {
                MainWindow window = cell.Start("/SIMULATION");
                Assert.Equal("Simulation", Cell.OnUI(() => Cell.Find<ComboBox>(window, "comboBoxControlMode").Text));
                // With no templates passed to Cell, the warning label reports an empty lookup
                // table and the port label shows the default COM1 settings.
                Assert.Equal("COM1,9600,None,8,One", cell.StatusText("toolStripStatusLabelCommport"));
                Assert.Equal("Templates Lookup Table is empty", cell.StatusText("toolStripStatusLabelWarning"));
                string map = File.ReadAllText(cell.MapIni);
                // The map.ini section is COMMBCR plus the device ID and the port is 700 plus the
                // ID, so device 5 yields [COMMBCR5] with RemotePort=705; the keys are joined with
                // bare LF because the file text is read raw.
                Assert.Contains("[COMMBCR" + cell.DeviceID + "]\nRemoteIP=" + cell.StatusText("toolStripStatusLabelIPAddress") +
                    "\nRemotePort=" + (700 + cell.DeviceID) + "\nRemoteType=VB", map);
            }
        }

        [Fact]
        public void ImproperCommandLineClosesTheWindow()
        {
            using (var cell = new Cell(false))
            {
                // An ini file name in place of a mode switch is rejected; StartWithoutWaiting
                // returns before the window is ready, so the message box can be answered here.
                cell.StartWithoutWaiting("RFIDDriverDefinitions.ini");
                Assert.Equal("Improper command line.", Cell.AnswerMessageBox());
                // WaitFor keeps calling the lambda until it returns non-null, and the && keeps
                // OnUI from touching a window that does not exist yet.
                Cell.WaitFor(() => cell.Window != null && Cell.OnUI(() => cell.Window.IsDisposed) ? cell.Window : null);
            }
        }

        [Fact]
        public void ManagerLinkSendsInitAndServesInitialize()
        {
            using (var cell = new Cell(true))
            {
                cell.Start("/MANUAL");
                // The greeting carries idwm 2358 and the driver's own listen port, IP and name, so
                // device 3 would send /sch 703/ and /sname BCR3/.
                Assert.Equal(String.Format("VB /cs 0/on 1/idwm 2358/sch {0}/sip {1}/sname BCR{2}/mess INITC/",
                    700 + cell.DeviceID, cell.StatusText("toolStripStatusLabelIPAddress"), cell.DeviceID), cell.Received());
                cell.WaitForLog("listBoxCIMLog", "<--- Driver ready.");

                // A client that resets its connection leaves the listener serving, and a message
                // split across packets is read whole.
                using (TcpClient client = cell.ConnectToDriver())
                    client.LingerState = new LingerOption(true, 0);
                cell.SendToDriver(cell.Message(2324, "mess INIT/"), 20);
                Assert.Equal(new[] { "Initialization" }, cell.WaitForLog("listBoxCIMLog", "Initialization"));
                // Comparing with a one-element array shows that the reset client and the split
                // message added no extra lines to the device log.
                Assert.Equal(new[] { "Initialization" }, cell.Log("listBoxDeviceLog"));
            }
        }

        [Fact]
        public void WithoutManagerTheErrorIsLoggedAndTheWindowStays()
        {
            using (var cell = new Cell(false))
            {
                // In REAL mode with no manager the init failure is only logged, and unlike a bad
                // command line the window stays open.
                MainWindow window = cell.Start("/REAL");
                cell.WaitForLog("listBoxCIMLog", "RFID Driver can not be initialized!");
                Assert.True(Cell.OnUI(() => window.Visible));
            }
        }

        [Fact]
        public void BadOrMissingMessageIdIsLogged()
        {
            using (var cell = new Cell(true))
            {
                cell.Start("/SIMULATION");
                cell.Received();
                // Message id 0 is not a known type and gets its own log line.
                cell.SendToDriver(cell.Message(0, "mess X/"));
                cell.WaitForLog("listBoxCIMLog", "Improper message type from Manager");
                // An idwm that is not a number and a message with no idwm are each logged as
                // wrong, WaitFor waits until both entries are there, and neither gets a reply
                // within a second.
                cell.SendToDriver("VB /cs 0/on 1/idwm X2194/prm 0%/");
                cell.SendToDriver("VB /cs 0/on 1/prm 0%/");
                Cell.WaitFor(() => cell.Log("listBoxCIMLog").Count(entry => entry == "Manager Sent Wrong Message from EasyCIM") == 2 ? cell : null);
                Assert.Null(cell.Received(1000));
            }
        }

        [Fact]
        public void SimulationAnswersByFailureRate()
        {
            using (var cell = new Cell(true))
            {
                MainWindow window = cell.Start("/SIMULATION");
                cell.Received();
                // At a 0% rate the simulation passes; the reply id is the request id plus one,
                // 2194 giving 2195, and carries the driver's port, IP and name.
                cell.SendToDriver(cell.Message(2194, "prm 0%/low 12/higt 15/"));
                Assert.EndsWith("/idwm 2195/sch " + (700 + cell.DeviceID) + "/sip " + cell.StatusText("toolStripStatusLabelIPAddress") +
                    "/sname BCR" + cell.DeviceID + "/mess PASS/", cell.Received());
                // At 100% the reply is FAIL, and the failure-rate box takes the rate from the
                // request.
                cell.SendToDriver(cell.Message(2194, "prm 100%/low 12/higt 12/"));
                Assert.EndsWith("/mess FAIL/", cell.Received());
                Assert.Equal("100", Cell.OnUI(() => Cell.Find<TextBox>(window, "textBoxFailureRate").Text));
                cell.WaitForLog("listBoxCIMLog", "<--- Fail");
                // Filtering on the Pass and Fail prefixes checks that both outcomes were logged in
                // order.
                Assert.Equal(new[] { "<--- Pass", "<--- Fail" }, cell.Log("listBoxCIMLog").Where(entry => entry.StartsWith("<--- P") || entry.StartsWith("<--- F")));
            }
        }

        [Fact]
        public void StartQCParametersFollowTheProtocolRules()
        {
            using (var cell = new Cell(true))
            {
                cell.Start("/SIMULATION");
                cell.Received();
                // Without '%' the rate stays 0, so even 100 passes.
                cell.SendToDriver(cell.Message(2194, "prm 100/low 12/higt 15/"));
                Assert.EndsWith("/mess PASS/", cell.Received());
                // Missing low and higt fields become "0", and the request is still answered.
                cell.SendToDriver(cell.Message(2194, "prm 0%/higt 15/"));
                Assert.EndsWith("/mess PASS/", cell.Received());
                cell.SendToDriver(cell.Message(2194, "prm 0%/"));
                Assert.EndsWith("/mess PASS/", cell.Received());
                // A non-numeric rate is a protocol error and is not answered.
                cell.SendToDriver(cell.Message(2194, "prm many%/low 12/higt 15/"));
                cell.WaitForLog("listBoxCIMLog", "Manager Sent Wrong Message from EasyCIM");
                Assert.Null(cell.Received(1000));
            }
        }

        [Fact]
        public void ManualAnswersPendingStartQCFromTheButtons()
        {
            using (var cell = new Cell(true))
            {
                MainWindow window = cell.Start("/MANUAL");
                cell.Received();
                Button pass = Cell.Find<Button>(window, "PassBtn"), fail = Cell.Find<Button>(window, "FailBtn");
                // A button press with no StartQC pending sends nothing.
                Cell.OnUI(() => { pass.PerformClick(); return 0; });
                Assert.Null(cell.Received(1000));

                cell.SendToDriver(cell.Message(2194, "prm 0%/low 12/higt 12/"));
                cell.WaitForLog("listBoxCIMLog", "Start QC Template ID: ");
                // Fail answers the StartQC logged above, which clears it, so the later Pass has
                // nothing to answer.
                Cell.OnUI(() => { fail.PerformClick(); return 0; });
                Assert.EndsWith("/mess FAIL/", cell.Received());
                Cell.OnUI(() => { pass.PerformClick(); return 0; });
                Assert.Null(cell.Received(1000));
            }
        }

        [Fact]
        public void ModeChangeUpdatesTheWindowAndOpensTheLinkAnew()
        {
            using (var cell = new Cell(true))
            {
                MainWindow window = cell.Start("/SIMULATION");
                cell.Received();
                // The cast assumes the combo items are in DDModes order; switching to Manual sends
                // a new INITC, shows the Pass button, hides the rate box and disables the first
                // menu item.
                Cell.OnUI(() => Cell.Find<ComboBox>(window, "comboBoxControlMode").SelectedIndex = (int)DeviceDriver.DDModes.MANUAL);
                Assert.EndsWith("/mess INITC/", cell.Received());
                Assert.True(Cell.OnUI(() => Cell.Find<Button>(window, "PassBtn").Visible && !Cell.Find<TextBox>(window, "textBoxFailureRate").Visible));
                Assert.False(Cell.OnUI(() => ((ToolStripMenuItem)window.MainMenuStrip.Items[0]).DropDownItems[0].Enabled));
                // Each mode change logs the mode name, followed by a ready line once the link is
                // open again.
                Assert.Equal(new[] { "Simulation", "<--- Driver ready.", "Manual", "<--- Driver ready." }, cell.Log("listBoxCIMLog"));
                // The new link answers the manager.
                cell.SendToDriver(cell.Message(2194, "prm 0%/low 12/higt 12/"));
                cell.WaitForLog("listBoxCIMLog", "Start QC Template ID: ");
            }
        }

        [Fact]
        public void ClosingClosesTheListener()
        {
            using (var cell = new Cell(true))
            {
                MainWindow window = cell.Start("/SIMULATION");
                cell.Received();
                // After Close the listener takes no more connections, so the next send throws
                // SocketException.
                Cell.OnUI(() => { window.Close(); return 0; });
                Assert.True(Cell.OnUI(() => window.IsDisposed));
                Assert.Throws<SocketException>(() => cell.SendToDriver(cell.Message(2324, "mess INIT/")));
            }
        }
    }
}
