using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Serial tag reader. The DataReceived handler parses each line and stores the tag or a
    /// FormatException, and Read hands either one out once.
    /// </summary>
    public class RFID : IDevice
    {
        /// <summary>
        /// creates RFID object.
        /// </summary>
        /// <param name="deviceDriver">Device driver.</param>
        /// <param name="serialPortInfo">Serial port infromation.</param>
        public RFID(IDeviceChange deviceDriver, SerialPortInfo serialPortInfo)
        {
            _deviceDriver = deviceDriver;
            _lastRFIDTag = String.Empty;
            _formatException = null;

            _serialPort = new System.IO.Ports.SerialPort();
            _serialPort.PortName = serialPortInfo.ThePortNumber;
            _serialPort.BaudRate = serialPortInfo.TheBaudRate;
            _serialPort.DataBits = serialPortInfo.TheDataBits;
            _serialPort.Parity = serialPortInfo.TheParity;
            _serialPort.StopBits = serialPortInfo.TheStopBits;
            _serialPort.Handshake = serialPortInfo.TheHandshake;
        }

        /// <summary>
        /// Opens and listens to serial port.
        /// </summary>
        public void Open()
        {
            //Closed if opened
            Close();
            // Cleared before the handlers are attached so the DataReceived guard does not drop the
            // first packet.
            _isSerialPortClosed = false;
            _serialPort.ErrorReceived += new SerialErrorReceivedEventHandler(OnRS232ErrorReceived);
            _serialPort.Open();
            // DataReceived is attached only after Open succeeds. If Open throws, only
            // ErrorReceived has been added, and a later Open removes nothing because Close only
            // detaches while the port is open.
            _serialPort.DataReceived += new SerialDataReceivedEventHandler(OnRS232DataReceived);
            // Mono's SerialPort never raises DataReceived: there a thread hands each arrival to
            // the same handler.
            if (Type.GetType("Mono.Runtime") != null)
            {
                new Thread(WaitForData) { IsBackground = true }.Start();
            }
        }

        private void WaitForData()
        {
            try
            {
                while (!_isSerialPortClosed && _serialPort.IsOpen)
                {
                    if (_serialPort.BytesToRead > 0)
                        OnRS232DataReceived(_serialPort, null);
                    else
                        Thread.Sleep(50);
                }
            }
            catch (InvalidOperationException)
            {
                // The port was closed between the check and the read.
            }
        }

        /// <summary>
        /// closes serial port liistener.
        /// </summary>
        public void Close()
        {
            if (_serialPort.IsOpen)
            {
                _serialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(OnRS232ErrorReceived);
                _serialPort.DataReceived -= new SerialDataReceivedEventHandler(OnRS232DataReceived);
                
                // Set before Close so a DataReceived callback already running on the port's thread
                // returns early instead of reading from a closing port.
                _isSerialPortClosed = true;
                _serialPort.Close();
            }
        }
        /// <summary>
        /// Reads from serial port.
        /// </summary>
        /// <returns>The hex tag as string</returns>
        public string Read()
        {
            //if data incorrect, throws an exception
            if (_formatException != null)
            {
                // The stored error is cleared before it is thrown, so each bad packet is reported
                // once and the next Read returns normally.
                FormatException copyOfFormatException = _formatException;
                //prepare to next taging
                _formatException = null;
                throw copyOfFormatException;
            }

            // Reading LastRFIDTag empties it, so a second Read with no new packet returns
            // String.Empty.
            return LastRFIDTag;
        }
        /// <summary>
        /// Reacts on serial port error.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="eventArgs"> SerialErrorReceivedEventArgs.</param>
        private void OnRS232ErrorReceived(object sender,
            SerialErrorReceivedEventArgs eventArgs)
        {
            string exceptionMessage = String.Format(RFIDStrings.SerialPortCommunicationError +
                eventArgs.EventType + RFIDStrings.FixProblemAndRunRFIDDriverAgain);
            MessageBox.Show(exceptionMessage, Application.ProductName);
            Close();
            // A line error is treated as fatal. The port is closed and the whole application exits
            // after the message is shown.
            Application.Exit();
        }

        /// <summary>
        /// Reacts on serial port recieved data. 
        /// </summary>
        /// <param name="sender">Serial port.</param>
        /// <param name="eventArgs">RS232 event args.</param>
        private void OnRS232DataReceived(object sender,
            SerialDataReceivedEventArgs eventArgs)
        {
            if (_isSerialPortClosed)
            {
                return;
            }
            SerialPort serialPort = (SerialPort)sender;
            if (!serialPort.IsOpen)
            {
                return;
            }
            if (!_serialPort.IsOpen)
            {
                return;
            }
            // An Eof notice carries no line to read, so ReadLine would block waiting for one.
            if (eventArgs != null && eventArgs.EventType == SerialData.Eof)
            {
                return;
            }
            String dataPackage = String.Empty;
            try
            {
                //Incoming data should have dataPackage like this  
                // <STX>10D3F06031<CR>
                dataPackage = serialPort.ReadLine();
                // The tag is stored before the driver is notified, so the driver's Read inside
                // OnDeviceMessage sees it.
                LastRFIDTag = GetRFIDTag(dataPackage);
                _deviceDriver.OnDeviceMessage();
            }
            catch (FormatException ex)
            {
                LastRFIDTag = String.Empty;
                _formatException = new FormatException(ex.Message);
                // The driver's Read hands the stored error on, so the bad packet is reported now.
                _deviceDriver.OnDeviceMessage();
            }
            catch (System.IO.IOException ex)
            {
                LastRFIDTag = String.Empty;
                // An IOException after the port was closed comes from shutdown and is not reported
                // as a read error.
                if (!serialPort.IsOpen)
                {
                    return;
                }
                _formatException = new FormatException(RFIDStrings.ErrorReadingRFID, ex);
                _deviceDriver.OnDeviceMessage();
            }
            catch (Exception ex)
            {
                LastRFIDTag = String.Empty;
                if (!serialPort.IsOpen)
                {
                    return;
                }
                _formatException = new FormatException(RFIDStrings.ErrorReadingRFID, ex);
                _deviceDriver.OnDeviceMessage();
            }
        }

        /// <summary>
        /// Gets RFID tag from serial port data package.
        /// </summary>
        /// <param name="dataPackage">Data package from serial port.</param>
        /// <returns>RFID tag as a string.</returns>
        /// <exception cref="System.FormatException">Format exception.</exception>
        private String GetRFIDTag(String dataPackage)
        {
            //for example 
            //chr(02)10D3F06132
            
            //dataPackage should end with <STX>, 10 characters and '\r'; <STX>10D3F06031<CR>
            if (dataPackage.Length < 12 || 
                dataPackage[dataPackage.Length - 1] != (char)13 ||
                dataPackage[dataPackage.Length - 12] != (char)02 /*<STX>*/)
            {
                throw new FormatException(dataPackage + RFIDStrings.PackageHasInvalidFormat);
            }

            String message = dataPackage.Substring(dataPackage.Length - 11, 10);
            //Freescale RFID's needs only first 10 bytes - ignore other
            if (!IsStringContentHexCharsOnly(message))
            {
                throw new FormatException(dataPackage + RFIDStrings.PackageHasInvalidFormat);
            }
            return message;
        }
        /// <summary>
        /// Determines whether string text content hex chars only that is char is 0987654321ABCDEFabcdef only.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>True if string contains hex characters only, false otherwise.</returns>
        public static bool IsStringContentHexCharsOnly(String text)
        {
            UInt64 resultOfParcing;
            // Ten hex digits are at most 40 bits, so they always fit in UInt64. An empty string
            // fails to parse, and so does any non-hex character.
            return UInt64.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out resultOfParcing);
        }

        public void Write(string data)
        {
            throw new InvalidOperationException(RFIDStrings.NoWriteForRFID);
        }

        /// <summary>
        /// Gets and sets last RFID tag. case empty, it sets empty string (String.Empty).
        /// </summary>
        private String LastRFIDTag
        {
            get 
            {
                // Read-once getter. It returns the stored tag and resets it to String.Empty.
                String hexTagString = _lastRFIDTag;
                _lastRFIDTag = String.Empty;
                return hexTagString;
            }
            set { _lastRFIDTag = value; }
        }

        #region Fields
        private IDeviceChange _deviceDriver;
        private System.IO.Ports.SerialPort _serialPort;
        private String _lastRFIDTag;
        private FormatException _formatException;
        private bool _isSerialPortClosed;

        #endregion Fields
    }
}
