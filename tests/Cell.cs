using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dranolix.OpenCIM.DeviceDrivers.Tests
{
    /// <summary>
    /// A cell laid out as the manager lays it out (W, Setup/map.ini, the lookup table), with a
    /// TCP listener in the manager's part, the reader stand-in, and the driver's window run on a
    /// UI thread of its own. Message boxes that the driver shows are answered by the test.
    /// </summary>
    sealed class Cell : IDisposable
    {
        public static readonly string ProgramFolder = Path.GetDirectoryName(typeof(Cell).Assembly.Location);
        static readonly string Stubs = Path.GetFullPath(Path.Combine(ProgramFolder, "../../../../stubs"));
        static Control _ui;
        static int _nextDeviceID = 30;

        public readonly string Root, W, MapIni, TablePath;
        public readonly int DeviceID;
        public MainWindow Window;
        readonly TcpListener _manager;
        readonly BlockingCollection<string> _received = new BlockingCollection<string>();
        Process _reader;

        static Cell()
        {
            // The UI thread must not touch Cell's statics while this constructor waits for it.
            var ready = new ManualResetEvent(false);
            Control ui = null;
            var thread = new Thread(() =>
            {
                ui = new Control();
                IntPtr handle = ui.Handle;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            _ui = ui;
        }

        /// <param name="rows">Lookup table rows as "tag,template ID,comment".</param>
        public Cell(bool withManager, params string[] rows)
        {
            // Each cell gets its own device ID, so its port differs from one still closing.
            DeviceID = _nextDeviceID++;
            Root = Path.Combine(Path.GetTempPath(), "rfid-cell-" + Guid.NewGuid().ToString("N"));
            W = Path.Combine(Root, "W");
            Directory.CreateDirectory(W);
            Directory.CreateDirectory(Path.Combine(Root, "Setup"));
            MapIni = Path.Combine(Root, "Setup", "map.ini");
            TablePath = Path.Combine(Root, "Templates Lookup Table.xml");
            File.Copy(Path.Combine(ProgramFolder, "RFIDDriverDefinitions.ini"), Path.Combine(W, "RFIDDriverDefinitions.ini"));
            if (rows.Length > 0)
            {
                new XElement("templates", rows.Select(row => row.Split(',')).Select(row =>
                    new XElement("template", new XAttribute("rfid_tag", row[0]), new XAttribute("template_id", row[1]),
                        new XAttribute("comment", row[2])))).Save(TablePath);
            }
            if (withManager)
            {
                _manager = new TcpListener(IPAddress.Loopback, 0);
                _manager.Start();
                File.WriteAllText(MapIni, "[COMMMANAGER]\nRemoteIP=127.0.0.1\nRemotePort=" + ((IPEndPoint)_manager.LocalEndpoint).Port + "\n");
                new Thread(AcceptManagerMessages) { IsBackground = true }.Start();
            }
        }

        void AcceptManagerMessages()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = _manager.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    {
                        _received.Add(reader.ReadToEnd());
                    }
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }

        /// <summary>The next message that the driver sent to the manager, or null.</summary>
        public string Received(int milliseconds = 10000)
        {
            string message;
            return _received.TryTake(out message, milliseconds) ? message : null;
        }

        public string Message(int idwm, string rest)
        {
            return String.Format("VB /cs 0/on 1/idwm {0}/sch 700/sip 127.0.0.1/sname MANAGER/{1}", idwm, rest);
        }

        /// <summary>Connects to the driver as the manager does, at the address in map.ini.</summary>
        public TcpClient ConnectToDriver()
        {
            var section = File.ReadAllLines(MapIni).SkipWhile(line => line != "[COMMBCR" + DeviceID + "]").ToArray();
            Func<string, string> value = key => section.First(line => line.StartsWith(key + "=")).Substring(key.Length + 1);
            return new TcpClient(value("RemoteIP"), Int32.Parse(value("RemotePort")));
        }

        /// <summary>Sends a message to the driver; with split, its first characters go in a packet of their own.</summary>
        public void SendToDriver(string message, int split = 0)
        {
            using (var client = ConnectToDriver())
            {
                byte[] data = Encoding.ASCII.GetBytes(message);
                client.GetStream().Write(data, 0, split);
                Thread.Sleep(split > 0 ? 300 : 0);
                client.GetStream().Write(data, split, data.Length - split);
            }
        }

        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        /// <summary>
        /// Starts the driver as the manager does: the command line after the program's name, with
        /// W as the working folder. The window is shown without waiting, so that a message box
        /// it opens can be answered.
        /// </summary>
        public void StartWithoutWaiting(params string[] args)
        {
            string[] commandLine = new[] { "RFIDDriver.exe" }.Concat(args).ToArray();
            mono_runtime_set_main_args(commandLine.Length, commandLine);
            Directory.SetCurrentDirectory(W);
            _ui.BeginInvoke((Action)(() =>
            {
                var window = new MainWindow();
                Window = window;
                window.Show();
            }));
        }

        public MainWindow Start(string mode, string port = "-COM:1")
        {
            StartWithoutWaiting("RFIDDriverDefinitions.ini", DeviceID.ToString(), port, "-", mode);
            return WaitFor(() => Window != null && OnUI(() => Window.Text.Contains("RFID")) ? Window : null);
        }

        public static T OnUI<T>(Func<T> function)
        {
            return (T)_ui.Invoke(function);
        }

        /// <summary>Runs an action on the UI thread without waiting, e.g. a click that opens a dialog.</summary>
        public static void Later(Action action)
        {
            _ui.BeginInvoke(action);
        }

        public static T WaitFor<T>(Func<T> found, int milliseconds = 10000) where T : class
        {
            for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < milliseconds; Thread.Sleep(50))
            {
                T result = found();
                if (result != null)
                    return result;
            }
            throw new TimeoutException();
        }

        public static Form OpenForm(string typeName)
        {
            return WaitFor(() => OnUI(() => Application.OpenForms.Cast<Form>().LastOrDefault(form => form.GetType().Name == typeName)));
        }

        /// <summary>Waits for the driver's next message box, answers it, and returns its text.</summary>
        public static string AnswerMessageBox(DialogResult answer = DialogResult.OK)
        {
            Form box = OpenForm("MessageBoxForm");
            var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            OnUI(() => box.DialogResult = answer);
            WaitFor(() => OnUI(() => Application.OpenForms.Cast<Form>().Contains(box)) ? null : box);
            return text;
        }

        public static T Find<T>(Form form, string name) where T : class
        {
            return OnUI(() => form.Controls.Find(name, true).FirstOrDefault() as T);
        }

        /// <summary>Clicks an item of the window's menu without waiting, as it may open a dialog.</summary>
        public void ClickMenu(int menu, int item)
        {
            Later(() => ((ToolStripMenuItem)Window.MainMenuStrip.Items[menu]).DropDownItems[item].PerformClick());
        }

        /// <summary>Fills a dialog's text boxes, given as name and text, and clicks a button without waiting.</summary>
        public static void Enter(Form form, string button, params string[] nameAndText)
        {
            OnUI(() =>
            {
                for (int i = 0; i < nameAndText.Length; i += 2)
                    Find<TextBox>(form, nameAndText[i]).Text = nameAndText[i + 1];
                return 0;
            });
            Later(() => Find<Button>(form, button).PerformClick());
        }

        public string StatusText(string name)
        {
            return OnUI(() => Find<StatusStrip>(Window, "statusStrip").Items[name].Text);
        }

        /// <summary>A log's entries without their time stamps.</summary>
        public string[] Log(string listBoxName)
        {
            return OnUI(() => Find<ListBox>(Window, listBoxName).Items.Cast<string>().Select(item => item.Substring(9)).ToArray());
        }

        public string[] WaitForLog(string listBoxName, string entry)
        {
            return WaitFor(() => Log(listBoxName).Contains(entry) ? Log(listBoxName) : null);
        }

        /// <summary>Links the reader stand-in's pty as W/COM1.</summary>
        public void OpenReader()
        {
            _reader = Process.Start(new ProcessStartInfo("sh", String.Format("\"{0}/reader.sh\" open \"{1}\"", Stubs, W)) { UseShellExecute = false });
            WaitFor(() => File.Exists(Path.Combine(W, "COM1")) && File.Exists(Path.Combine(W, "reader")) ? W : null);
        }

        /// <summary>Writes to the reader's end with the reader stand-in: "tag" or "raw".</summary>
        public void Reader(string verb, string text)
        {
            Process.Start(new ProcessStartInfo("sh", String.Format("\"{0}/reader.sh\" {1} \"{2}\" '{3}'", Stubs, verb, W, text)) { UseShellExecute = false }).WaitForExit();
        }

        public void Dispose()
        {
            if (Window != null)
                OnUI(() => { if (!Window.IsDisposed) Window.Close(); return 0; });
            if (_manager != null)
                _manager.Stop();
            if (_reader != null && !_reader.HasExited)
                _reader.Kill();
            Directory.SetCurrentDirectory(ProgramFolder);
            Directory.Delete(Root, true);
        }
    }
}
