/*
 * Runs one numbered reader driver that connects to a manager process, waits for its commands and
 * answers quality checks with PASS or FAIL. The constructor reads the command line, writes this
 * driver's address into map.ini, reads the manager's address back from it and loads the template
 * lookup table. CreateDeviceDriver then builds the manager connection, the reader and the result
 * source for the chosen mode and sends the init message. OnManagerMessage and OnDeviceMessage
 * share _managerCommand, _lastManagerMessage and _RFIDTag. A start-QC command stays pending until
 * a result is worked out either when the command arrives or when a tag is read later, and
 * SendResultToManager sends it and clears the pending state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Linq;
using System.Windows.Forms;
using Dranolix.General.Utils;
using System.Net.Sockets;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Get commands from Manager, runs appropriate actions and sends a result back.
    /// </summary>
    public class DeviceDriver : IManagerRequest, IDeviceChange
    {
        #region Constants
        /// <summary>
        /// Sent as the message text of the DDInitialized answer once the manager connection is open
        /// in CreateDeviceDriver.
        /// </summary>
        private const string _initMessage = "INITC"; // Initialize device driver
        private const string _passMessage = "PASS"; // Respond to the manager - pass
        private const string _failMessage = "FAIL"; // Respond to the manager - fail
        /// <summary>
        /// Base for the local port: the device ID is added to it, and it is also the fallback
        /// manager port when map.ini holds no number.
        /// </summary>
        private const int _defaultStartingPort = 700; // This is the first port we use for communication with the manager
        #endregion // Constants

        #region Fields
        /// <summary>
        /// Prefix for _deviceName, so device ID 3 gives "BCR3", and map.ini gets the section
        /// "COMMBCR3".
        /// </summary>
        private const string _driverName = "BCR"; //This device driver name
        /// <summary>
        /// Section in map.ini that FillManagerDetailsDataConnection reads the manager's RemoteIP
        /// and RemotePort from.
        /// </summary>
        private const string _managerName = "COMMMANAGER"; // This is the manager's name in map.ini
        /// <summary>
        /// Serial reader in REAL and STANDALONE, FakeRFID in SIMULATION and MANUAL; set to null by
        /// CloseRFIDConnection.
        /// </summary>
        private IDevice _deviceRFID; //the device
        /// <summary>
        /// Replaced on every mode change, after the old one is closed; Terminate sets it to null.
        /// </summary>
        private IManagerConn _managerConn; //TCP\IP
        /// <summary>
        /// Holds both ends: the local IP and port filled from the command line and host, and the
        /// manager IP and port read from map.ini.
        /// </summary>
        private ManagerDataConnection _dataConnection; //The communication connection.
        private MainWindow _mainWindow;
        /// <summary>
        /// RealResult, SimResult or ManResult, chosen by mode; each StarQC result passes through
        /// its GetResult.
        /// </summary>
        private IQCResult _QCResult; //Get the simulated device result
        private String _deviceName; //<CIM_LINE>_DEVICE_<device ID>
        /// <summary>
        /// The raw StarQC text is kept so that OnDeviceMessage can parse the fail rate and template
        /// range again when a tag arrives later.
        /// </summary>
        private String _lastManagerMessage; //In order to save QC tamprary parameters
        private TemplatesLookupTable _lookupTable;
        /// <summary>
        /// Pending manager command; while it is StarQC a result is still owed, and it goes back to
        /// NoValidMessage once a result is sent or on Initialize.
        /// </summary>
        private ManagerMessage _managerCommand; //Keep all the process actions with Manager
        #endregion // Fields
        /// <summary>
        /// Last tag read from the device; empty means no tag is held, and it is cleared after each
        /// sent result, on Initialize, on a switch to REAL and on a bad read.
        /// </summary>
        private String _RFIDTag = String.Empty; //RFID value

        #region Properties

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        public int DeviceID { get; set; }

        #endregion // Properties

        #region C'tor
        /// <summary>
        /// The order matters: parameters must be loaded before the connection is built, because
        /// CreateDeviceDriver uses _dataConnection and the mode that LoadCommunicationMode stored.
        /// </summary>
        public DeviceDriver(MainWindow mainWindow, String lookupTableFilePath)
        {
            _mainWindow = mainWindow;
            // On failure the window is closed and the method returns, so no lookup table,
            // connection or reader is created.
            if (!LoadDeviceDriverDefaultParams()) // Improper command line - exit the UI. Else - parse (device name, communication mode, local ip communication)
            {
                _mainWindow.Close();
                return;
            }
         
            // A missing file leaves an empty table, which the status bar then reports.
            _lookupTable = CreateAndLoadLookupTable(lookupTableFilePath);
            // The mode chosen from the command line is passed back in here; the same method can be
            // called again later to switch mode.
            CreateDeviceDriver(_deviceMode); //Executed once - choose mode from command line
            // Runs after CreateDeviceDriver, so the IP shown is the local address already in
            // _dataConnection.
            UpdateStatusBar();
        }

        /// <summary>
        /// Shows the local IP, the serial settings and whether the lookup table is empty.
        /// </summary>
        private void UpdateStatusBar()
        {
            _mainWindow.SetStatusIPAddress(_dataConnection.localIP);
            SerialPortInfo serialPortInfo = ParametersProvider.ObtainSerialPortInfo();
            // Gives text in the form "port,baud,parity,databits,stopbits", built from the settings
            // that CreateRFIDConnection also uses.
            string message = String.Format("{0},{1},{2},{3},{4}", serialPortInfo.ThePortNumber, serialPortInfo.TheBaudRate, serialPortInfo.TheParity, serialPortInfo.TheDataBits, serialPortInfo.TheStopBits);
            _mainWindow.SetStatusCommportSetting(message);
            UpdateStatusTemplatesLookupTable();
        }
        private void UpdateStatusTemplatesLookupTable()
        {
            // A table whose file was missing loads no entries, so its count is zero and the
            // warning is shown; a loaded table clears the warning.
            if (_lookupTable.Count() == 0)
            {
                _mainWindow.SetStatusWarning(RFIDStrings.TemplatesLookupTableEmpty);
            }
            else
            {
                _mainWindow.SetStatusWarning(String.Empty);
            }
        }
        /// <summary>
        /// Load setup data, parse it for usage.
        /// </summary>
        /// <returns>True if we succeeded to load the data</returns>
        private bool LoadDeviceDriverDefaultParams()
        {
            // The first element is the program path, so args[2] is the third item and holds the
            // device ID, and args[5], if present, holds the mode.
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length < 3)
            {
                MessageBox.Show("Improper command line.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // With args[2] = "3" this gives "BCR3".
            _deviceName = _driverName + args[2];
            LoadCommunicationMode(args);
            _dataConnection.localIP = LoadIpAddress();
            // Convert.ToInt32 throws on text that is not a number; nothing in this method catches
            // it.
            DeviceID = Convert.ToInt32(args[2]);
            // Device ID 3 gives local port 703, so each numbered driver listens on its own port.
            _dataConnection.localPort = _defaultStartingPort + DeviceID;
            // The path is relative to the working directory, not to the executable.
            string fullPathtoMap = Path.Combine(Directory.GetCurrentDirectory(), "..\\Setup\\map.ini");
            // Writing our own entry before reading the manager's entry lets the manager find this
            // driver by its section name.
            WriteDatatoMapIni(_dataConnection, _deviceName, fullPathtoMap);

            // from map ini local app antry, get our parameters
            FillManagerDetailsDataConnection(fullPathtoMap);
            // The ini reads above do not change this result; only a short command line gives
            // false.
            return true;
        }

        /// <summary>
        /// Fills the manager's IP and port into _dataConnection from the COMMMANAGER section.
        /// </summary>
        private void FillManagerDetailsDataConnection(string fullPathtoMap)
        {
            IniFileService.iniFileServiceInfo info;
            info.filePath = fullPathtoMap;

            // The same info struct is reused for both reads; only the key changes between them.
            info.iniKey = "RemotePort";
            info.value = "";
            info.iniSection = _managerName;

            string tmp;
            IniFileService.GetINIFileString(info, out tmp);
            // A missing or non-numeric RemotePort makes TryParse fail, and the port falls back to
            // 700.
            if (!Int32.TryParse(tmp, out _dataConnection.managerPort))
            {
                _dataConnection.managerPort = _defaultStartingPort;
            }

            info.iniKey = "RemoteIP";
            // The IP is stored as read; a blank value later makes connection errors log
            // InitMessageError.
            IniFileService.GetINIFileString(info, out _dataConnection.managerIP);
        }

        private void WriteDatatoMapIni(ManagerDataConnection connection , String deviceName, string mapIniFullLocation)
        {
            IniFileService.iniFileServiceInfo info;
            // The section name is "COMM" plus the device name, for example "COMMBCR3"; the three
            // keys below are written there in turn with the same info struct.
            info.iniSection = "COMM" + deviceName;
            info.iniKey = "RemoteIP";
            info.value = connection.localIP;
            info.filePath = mapIniFullLocation;
            IniFileService.WriteIniFileString(info);

            info.iniKey = "RemotePort";
            info.value = connection.localPort.ToString();
            IniFileService.WriteIniFileString(info);

            info.iniKey = "RemoteType";
            info.value = "VB";
            IniFileService.WriteIniFileString(info);
        }

        /// <summary>
        /// Returns the first IPv4 address of this host, or an empty string if there is none, for
        /// example on a host with only IPv6 addresses.
        /// </summary>
        private string LoadIpAddress()
        {
            IPAddress[] addrList = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress currAddr in addrList)
            {
                if (currAddr.AddressFamily == AddressFamily.InterNetwork)
                {
                    return currAddr.ToString();
                }
            }
            return "";
        }

        //0 - REAL
        //1 - STANDALONE
        //2 - SIMULATION
        //3 - MANUAL
        private void LoadCommunicationMode(String[] args)
        {
            // Fewer than six arguments means no mode was given, so REAL is used.
            if (args.Length < 6) //mode not found in command line
            {
                _deviceMode = DeviceDriver.DDModes.REAL;
                return;
            }
            string mode = args[5];
            // The first character is dropped before matching, so only the text after it is
            // compared; any unknown text falls back to REAL.
            mode = mode.Remove(0, 1);

            switch (mode)
            {
                case "REAL":
                    _deviceMode = DeviceDriver.DDModes.REAL;
                    break;
                case "SIMULATION":
                    _deviceMode = DeviceDriver.DDModes.SIMULATION;
                    break;
                case "MANUAL":
                    _deviceMode = DeviceDriver.DDModes.MANUAL;
                    break;
                case "STANDALONE":
                    _deviceMode = DeviceDriver.DDModes.STANDALONE;
                    break;
                default:
                    _deviceMode = DeviceDriver.DDModes.REAL;
                    break;
            }
        }

        #endregion //c'tor

        #region Message Handling
        /// <summary>
        /// Fills the fixed fields of every answer: language VB, checksum "0" and order number "1",
        /// with the message ID sent as its enum number.
        /// </summary>
        private String BuildAnswerToManager(ManagerDataConnection managerConnection, ManagerMessage messageId, String message)
        {
            ManagerResponseParams responseToManager;
            responseToManager.language = "VB";
            responseToManager.checkSum = "0";
            // The field named for the manager IP gets this driver's local IP, and the port field
            // gets the local port, so the answer names its sender.
            responseToManager.managerIpAddress = managerConnection.localIP;
            responseToManager.orderNumber = "1";
            responseToManager.messageId = ((int)messageId).ToString();
            responseToManager.portNumber = managerConnection.localPort;
            responseToManager.deviceName = _deviceName;
            responseToManager.message = message;

            return BuildManagerProtocol(responseToManager);
        }

        /// <summary>
        /// Joins the fields as "key value/" pairs, giving "VB /cs 0/on 1/idwm &lt;id&gt;/sch
        /// 703/sip &lt;ip&gt;/sname BCR3/mess PASS/".
        /// </summary>
        private String BuildManagerProtocol(ManagerResponseParams responseToManager)
        {
            StringBuilder answerFromDriver = new StringBuilder();
            // The space before the first slash comes from the literal " /".
            answerFromDriver.Append(responseToManager.language + " /");
            answerFromDriver.Append("cs " + responseToManager.checkSum + "/");
            answerFromDriver.Append("on " + responseToManager.orderNumber + "/");
            answerFromDriver.Append("idwm " + responseToManager.messageId + "/");
            answerFromDriver.Append("sch " + responseToManager.portNumber + "/");
            answerFromDriver.Append("sip " + responseToManager.managerIpAddress + "/");
            answerFromDriver.Append("sname " + responseToManager.deviceName + "/");
            answerFromDriver.Append("mess " + responseToManager.message + "/");

            return answerFromDriver.ToString();
        }

        /// <summary>
        /// Send QC ressult ( PASS / FAIL ) to Manager.
        /// </summary>
        /// <param name="qcResult"> PASS / FAIL parameter.</param>
        public void SendResultToManager(bool qcResult)
        {
            // Acts only while a StarQC is pending, so calls at other times and repeated calls
            // after a result was sent do nothing.
            if (_managerCommand != ManagerMessage.StarQC)
            {
                return;
            }
            String answerManager;
            if (qcResult == true)
            {
                answerManager = BuildAnswerToManager(_dataConnection, ManagerMessage.QCResult, _passMessage);
            }
            else
            {
                answerManager = BuildAnswerToManager(_dataConnection, ManagerMessage.QCResult, _failMessage);
            }

            try
            {
                _managerConn.SendResultToManager(answerManager, _dataConnection);
            }
            catch (Exception ex)
            {
                // After a failed send the pending command and tag are kept, so a later call can
                // still send the result.
                MessageBox.Show(ex.Message);
                return;
            }
            // Only a result that was really sent is logged, and only then is the pending state
            // cleared.
            LogQCResult(qcResult);
            // Clearing the command ends this QC cycle; a later tag read will not send a second
            // result.
            _managerCommand = ManagerMessage.NoValidMessage;
            _RFIDTag = String.Empty;
        }

        /// <summary>
        /// Parse the Manager's command and serve the action.
        /// </summary>
        /// <param name="managerMessage"> The message from the manager.</param>
        public void OnManagerMessage(string managerMessage)
        {
            // Kept as NoValidMessage if parsing throws, but then the method returns before using
            // it.
            ManagerMessage messageID = ManagerMessage.NoValidMessage;
            try
            {
                // A message without an "idwm" field gives an empty string, Convert.ToInt32 throws
                // on it, and the catch below logs a protocol error.
                messageID = (ManagerMessage) Convert.ToInt32(GetReqParameterFromMsg(managerMessage, "idwm"));
                // An ID of zero is only logged; it is still stored below and then falls to the
                // default case.
                if (messageID == 0)
                {
                    _mainWindow.LogCIMMessage("Improper message type from Manager");
                }
                // The raw message is stored so that a start-QC command can be parsed again when a
                // tag comes in later.
                _managerCommand = messageID;
                _lastManagerMessage = managerMessage;
            }
            catch
            {
                _mainWindow.LogCIMMessage(RFIDStrings.ManagerProtocolErr);
                return;
            }
            // Only Initialize and StarQC have actions; any other ID is stored and then ignored.
            switch (_managerCommand)
            {
               case ManagerMessage.Initialize:
                    // Initialize drops any pending QC and held tag, and clears and restarts both
                    // logs.
                    _managerCommand = ManagerMessage.NoValidMessage;
                    _RFIDTag = String.Empty;
                    _mainWindow.ClearCIMMessageLog();
                    _mainWindow.LogCIMMessage(RFIDStrings.Initialization);
                    _mainWindow.ClearDeviceMessageLog();
                    _mainWindow.LogDeviceMessage(RFIDStrings.Initialization);
                    break;

                // A StarQC result is sent at once in SIMULATION, or in REAL when a tag is already
                // held; in other cases the command stays pending for OnDeviceMessage or a later
                // SendResultToManager call.
                case ManagerMessage.StarQC:
                    int failRate;
                    String templateIdLow = String.Empty;
                    String templateIdHigh = String.Empty;
                    try
                    {
                        // A "prm" value that is not a number makes this throw, and the command is
                        // then left in place without an answer.
                        GetParamsFromMessage(_lastManagerMessage, out failRate, out templateIdLow, out templateIdHigh);
                    }
                    catch
                    {
                        _mainWindow.LogCIMMessage(RFIDStrings.ManagerProtocolErr);
                        return;
                    }
                    string templateLowUpdated;
                    string templateHighUpdated;
                    // Equal bounds name a single template; otherwise the log shows only the first
                    // two characters of the low bound as a type, so raw low "12" becomes "012" and
                    // is logged as "01".
                    if (templateIdLow == templateIdHigh)
                    {
                        templateLowUpdated = String.Format(RFIDStrings.StartQCTemplateID, templateIdLow);
                    }
                    else
                    {
                        // An empty "low" field gives just "0", which is shorter than two characters.
                        string strLowType = templateIdLow.Substring(0, Math.Min(2, templateIdLow.Length));
                        templateLowUpdated = String.Format(RFIDStrings.StartQCTemplateType, strLowType); 
                    }
                    _mainWindow.LogCIMMessage(templateLowUpdated);

                    //Simulation Mode
                    if (_deviceMode == DeviceDriver.DDModes.SIMULATION)
                    {
                        
                        // The fail rate is shown in the window before the simulated result is
                        // worked out with an empty tag.
                        _mainWindow.SetFailureRate(failRate.ToString());
                        // SimResult gets no tag because FakeRFID gives none in this mode; the fail
                        // rate and lookup table go to it as parsed.
                        bool qcResult = _QCResult.GetResult(templateIdLow, templateIdHigh, "", failRate, _lookupTable);
                        SendResultToManager(qcResult);
                        return;
                    }

                    //The Real Driver need to get a result also in CASE HE IS ALREADY HOLDING RFID TEMPLATE

                    if (_deviceMode == DeviceDriver.DDModes.REAL && !String.IsNullOrWhiteSpace(_RFIDTag))
                    {
                        // A tag read before the command came is used at once, so the reader does
                        // not have to be read again.
                        bool qcResult = _QCResult.GetResult(templateIdLow, templateIdHigh, _RFIDTag, failRate, _lookupTable);
                        SendResultToManager(qcResult);
                        return;
                    }

                    // In MANUAL, or in REAL with no tag yet, nothing is sent here and the pending
                    // StarQC waits.
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The log line has the form "&lt;--- " followed by the pass or fail text.
        /// </summary>
        private void LogQCResult(bool QCResult)
        {
            String strResult = QCResult ? RFIDStrings.Pass : RFIDStrings.Fail;
            string logResult = String.Format("<--- {0}", strResult);
            _mainWindow.LogCIMMessage(logResult);
        }

        /// <summary>
        /// Parses "prm" into a fail percent and "low"/"higt" into template IDs; a missing field
        /// gives an empty string.
        /// </summary>
        private void GetParamsFromMessage(string managerMessage, out int failPercent, out string templateIdLow, out string templateIdHigh)
        {
            String prm = GetReqParameterFromMsg(managerMessage, "prm");
            //Remove the % sign
            int i = prm.IndexOf("%");
            // Without a "%" sign the fail rate stays 0 and the text is not parsed at all.
            failPercent = 0;
            if (i > -1)
            {
                // Only the first "%" is removed, so "25%" gives 25; any other character left makes
                // Convert.ToInt32 throw a FormatException.
                prm = prm.Remove(i, 1);
                //Verify that it really is a number
                failPercent = Convert.ToInt32(prm);
            }
            //templateIdHight and Low have only 2 digit before. CIM needs 3 digits for the App
            string tmpIdLow = GetReqParameterFromMsg(managerMessage, "low");
            // The key is matched as spelled, "higt"; any part starting with it is used.
            string tmpIdHigh = GetReqParameterFromMsg(managerMessage, "higt");
            // A leading "0" is added to each bound, so "12" becomes "012" and an empty field
            // becomes "0".
            templateIdLow = "0" + tmpIdLow;
            templateIdHigh = "0" + tmpIdHigh;
        }

        /// <summary>
        /// Launch the correct communication mode as chosen by the user.
        /// </summary>
        /// <param name="deviceMode">*DDModes. Device Driver Modes.</param>
        public void CreateDeviceDriver(DeviceDriver.DDModes deviceMode)
        {
            // Stored first, so the mode checks further down and in OnManagerMessage see the new
            // mode even if a later step throws.
            _deviceMode = deviceMode;
            try //Even if it's initi mode, we still need to send init message to manager (Driver can work only with Manager)
            {
                switch (_deviceMode)
                {
                    case DeviceDriver.DDModes.REAL: //Driver is working with real tcp communication
                        _mainWindow.GUIRealMode();
                        _RFIDTag = String.Empty;
                        // Each branch closes the old manager connection before making a new one,
                        // so switching modes does not leave two open.
                        if (_managerConn != null)
                        {
                            _managerConn.CloseConnection();
                        }

                        // REAL uses the serial reader and RealResult, and the tag is cleared so a
                        // tag from another mode is not used.
                        _managerConn = new RealManagerConn(this); //Communicate with Manager
                        CreateRFIDConnection();
                        _QCResult = new RealResult();

                        _mainWindow.LogCIMMessage(RFIDStrings.RealMode);
                        break;

                    case DeviceDriver.DDModes.STANDALONE: //Driver is working with fake communication with CIM
                        _mainWindow.GUIStandaloneMode();
                        if (_managerConn != null)
                        {
                            _managerConn.CloseConnection();
                        }
                        // STANDALONE uses a fake manager connection and the serial reader, and
                        // does not set a result source.
                        _managerConn = new FakeManagerConn();
                        CreateRFIDConnection();

                        _mainWindow.LogCIMMessage(RFIDStrings.StandaloneMode);
                        break;

                    case DeviceDriver.DDModes.SIMULATION:
                        _mainWindow.GUISimulationMode();
                        // SIMULATION and MANUAL close the serial port first, so the real reader is
                        // released before FakeRFID takes its place.
                        CloseRFIDConnection();
                        if (_managerConn != null)
                        {
                            _managerConn.CloseConnection();
                        }

                        _managerConn = new RealManagerConn(this); //Communicate with Manager
                        // Simulated results come from SimResult; MANUAL below uses ManResult in
                        // the same way.
                        _deviceRFID = new FakeRFID();
                        _QCResult = new SimResult();

                        _mainWindow.LogCIMMessage(RFIDStrings.SimulationMode);
                        break;

                    case DeviceDriver.DDModes.MANUAL:
                        //MANUAL MODE - RESULTS ARE TAKEN FROM THE USER
                        //Manager communication is REAL
                        _mainWindow.GUIManualMode();

                        CloseRFIDConnection();
                        if (_managerConn != null)
                        {
                            _managerConn.CloseConnection();
                        }

                        _managerConn = new RealManagerConn(this); //Communicate with Manager
                        _deviceRFID = new FakeRFID();
                        _QCResult = new ManResult();

                        _mainWindow.LogCIMMessage(RFIDStrings.ManualMode);
                        break;
                }

                // STANDALONE has no real manager, so nothing is opened or sent; every other mode
                // opens the connection and reports that it is ready.
                if (_deviceMode != DeviceDriver.DDModes.STANDALONE)
                {
                    _managerConn.OpenConnection(_dataConnection);
                    // The init answer carries the DDInitialized ID and the text "INITC"; the
                    // "ready" log line is written only if the send did not throw.
                    String answerManager = BuildAnswerToManager(_dataConnection, ManagerMessage.DDInitialized, _initMessage);
                    _managerConn.SendResultToManager(answerManager, _dataConnection);
                    string logInit = String.Format("<--- {0}", RFIDStrings.DriverReady);
                    _mainWindow.LogCIMMessage(logInit);
                }
            }
            catch (SocketException ex)
            {
                // A blank manager IP means map.ini gave no address, so a fixed init error is
                // logged instead of the socket text; the same check is made for other exceptions
                // below.
                if (String.IsNullOrWhiteSpace(_dataConnection.managerIP))
                {
                    _mainWindow.LogCIMMessage(RFIDStrings.InitMessageError);
                }
                else
                {
                    String message = String.Format("{0}. Socket error code: {1}", ex.Message, ex.ErrorCode);
                    _mainWindow.LogCIMMessage(message);
                }
            }
            catch (Exception ex)
            {
                if (String.IsNullOrWhiteSpace(_dataConnection.managerIP))
                {
                    _mainWindow.LogCIMMessage(RFIDStrings.InitMessageError);
                }
                else
                {
                    _mainWindow.LogCIMMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Create and Open COM port connection with COM settings as in parameters
        /// </summary>
        public void CreateRFIDConnection()
        {
            // Errors in opening the port are only logged to the device log, so a mode switch goes
            // on without a working reader.
            try
            {
                SerialPortInfo comPortInfo = ParametersProvider.ObtainSerialPortInfo();
                // The old reader is closed before the new one is made, so the same COM port is not
                // opened twice.
                CloseRFIDConnection();
                _deviceRFID = new RFID(this, comPortInfo);
                // The RFID object gets this driver as its change handler, which is how
                // OnDeviceMessage is reached when data arrives.
                _deviceRFID.Open();
            }
            catch (Exception ex)
            {
                _mainWindow.LogDeviceMessage(RFIDStrings.CouldNotOpenSerialPort + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing when no reader exists, so it can be called more than once.
        /// </summary>
        public void CloseRFIDConnection()
        {
            if (_deviceRFID != null)
            {
                _deviceRFID.Close();
                _deviceRFID = null;
            }
        }

        #region Utililties
        /// <summary>
        /// Splits the message on '/', takes the first part that starts with the key and returns the
        /// word after the first space, so "idwm 7" gives "7".
        /// </summary>
        private string GetReqParameterFromMsg(string managerMessage, string paramater)
        {
            // The match is by prefix, so a key also matches any longer key that starts with it,
            // and the first match in message order wins.
            IEnumerable<string> results =
                from part in managerMessage.Split('/')
                where part.StartsWith(paramater)
                select part;
            foreach (string s in results)
            {
                string[] stringParams = s.Split(' ');
                // A matching part with no space has no second element, and this index then throws.
                return stringParams[1];
            }
            // A missing key gives an empty string, not null.
            return "";
        }
        #endregion //Utililties
        /// <summary>
        /// Closes the reader and the manager connection; both checks allow it to run when neither
        /// exists.
        /// </summary>
        public void Terminate()
        {
            CloseRFIDConnection();
            if (_managerConn != null)
            {
                _managerConn.CloseConnection();
                _managerConn = null;
            }
        }
        /// <summary>
        /// Uses whichever reader the current mode set up, real or fake.
        /// </summary>
        private String ReadDeviceInfo()
        {
            return _deviceRFID.Read();
        }
        /// <summary>
        /// Reads a tag, logs it with its template and, if a StarQC is pending, works out and sends
        /// the result.
        /// </summary>
        public void OnDeviceMessage()
        {
            string strMessage = String.Empty;
            try
            {
                // The tag is stored before any check, so an empty read also clears a tag held from
                // before.
                _RFIDTag = ReadDeviceInfo();
                if (String.IsNullOrWhiteSpace(_RFIDTag))
                {
                    // An empty or blank read ends here without logging or answering.
                    return;
                }
                Template template;
                // A tag not found in the table is still logged and used for the result, with the
                // unknown template ID shown.
                if (!_lookupTable.GetTemplateInfoByRFIDTag(_RFIDTag, out template))
                {
                    template.TemplateID = RFIDStrings.UnknownTemplateID;
                }
                strMessage = String.Format(" {0}  {1}", _RFIDTag, template.TemplateID);
                _mainWindow.LogDeviceMessage(strMessage);

                // A command that came before the tag is answered now, using the stored message
                // text.
                if (_managerCommand == ManagerMessage.StarQC)
                {
                    int failPercent;
                    string templateIdLow = String.Empty;
                    string templateIdHigh = String.Empty;
                    // A bad fail rate throws a FormatException here, which the first catch below
                    // logs as a device error.
                    GetParamsFromMessage(_lastManagerMessage, out failPercent, out templateIdLow, out templateIdHigh);
                    bool qcResult = _QCResult.GetResult(templateIdLow, templateIdHigh, _RFIDTag, failPercent, _lookupTable);
                    SendResultToManager(qcResult);
                }
            }
            catch (FormatException ex)
            {
                //RFID was not read properly
                _RFIDTag = String.Empty;
                // The inner exception's message is added to the log line when there is one.
                string innerMessage = ex.InnerException != null ? ex.InnerException.Message : String.Empty;
                strMessage = String.Format("{0}.  {1}", ex.Message, innerMessage);
                _mainWindow.LogDeviceMessage(strMessage);
            }
            catch (Exception ex)
            {
                // Any other error is shown in a message box, and the tag keeps the value it was
                // given.
                MessageBox.Show(ex.Message, Application.ProductName);
            }
        }
        /// <summary>
        /// Always returns a table object, even when loading fails, so callers never get null.
        /// </summary>
        public TemplatesLookupTable CreateAndLoadLookupTable(String lookupTableFilePath)
        {
            TemplatesLookupTable lookupTable = new TemplatesLookupTable(lookupTableFilePath);
            try
            {
                // A missing file is ignored, leaving an empty table that the status bar warns
                // about.
                lookupTable.Load();
            }
            catch (FileNotFoundException)
            {
                //Nothing to do, a message will be presented on the status area. 
            }
            catch (Exception ex)
            {
                // Any other load error is shown in a message box, and the table is still returned
                // with whatever it holds.
                MessageBox.Show(RFIDStrings.InvalidTemplatesLookupTable + ex.Message, Application.ProductName);
            }
            return lookupTable;
        }

        /// <summary>
        /// Replaces the table in use and updates the empty-table warning at once.
        /// </summary>
        public void LoadLookupTable(String lookupTableFilePath)
        {
            _lookupTable = CreateAndLoadLookupTable(lookupTableFilePath);
            UpdateStatusTemplatesLookupTable();
        }
        #endregion //Other Methods

        #region Fields
        /// <summary>
        /// Its default value is REAL, the first member of DDModes.
        /// </summary>
        private DeviceDriver.DDModes _deviceMode; //Communication mode
        #endregion // Fields

        /// <summary>
        /// The member order gives REAL 0, STANDALONE 1, SIMULATION 2 and MANUAL 3, which matches
        /// the list above LoadCommunicationMode.
        /// </summary>
        public enum DDModes
        {
            REAL, //Driver is working with real communication
            STANDALONE, //Driver is working with fake communication with CIM
            SIMULATION, //Driver simulates the RFID device and sends the result to the Manager
            MANUAL //Driver is working with fake RFID, results are taken from the user
        }
    } // end class DeviceDriver
} // end namespace Dranolix.OpenCIM.DeviceDrivers
