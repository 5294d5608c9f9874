/*
 * Wraps one SerialPort for a WinForms window, keeping the port settings as strings that OpenPort
 * parses and applies. Writes open the port on demand and swallow any failure. Received bytes in
 * Text mode are gathered in receiveBuffer across calls of comPort_DataReceived, whether from the
 * DataReceived event or the Mono polling thread. A frame ends at a carriage return, or at a second
 * '~' when it began with '~'. Each finished frame not starting with ';' goes to DisplayData, which
 * stores LastCmd and raises cmdEvent on the display window's UI thread. Hex mode discards incoming
 * data.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;


namespace ModernUI
{
    class CommunicationManager
    {
        #region Declarations
        /// <summary>
        /// Passed unchanged to every cmdEvent handler; nothing in this class assigns it, so it
        /// stays null unless set from outside.
        /// </summary>
        public EventArgs cmdEventArgs = null;

        /// <summary>
        /// Settings are kept as text and only parsed in OpenPort, so a bad value shows up there as
        /// a false result, not when it is set.
        /// </summary>
        string _baudRate = string.Empty;
        string _parity = string.Empty;
        string _stopBits = string.Empty;
        string _dataBits = string.Empty;
        string _portName = string.Empty;

        Color[] MessageColor = { Color.Blue, Color.Green, Color.Black, Color.Orange, Color.Red, Color.DarkGray };
        /// <summary>
        /// The one port instance; both constructors attach the receive handler to it, and OpenPort
        /// closes and reopens this same object.
        /// </summary>
        SerialPort comPort = new SerialPort();

        /// <summary>
        /// Neither constructor sets this, so it starts as Text, the first enum member, which
        /// selects frame parsing on receive.
        /// </summary>
        TransmissionType _transType;
        /// <summary>
        /// The default constructor leaves this null; it must be set before a frame completes,
        /// because DisplayData calls BeginInvoke on it.
        /// </summary>
        RichTextBox _displayWindow;
        string _lastCmd;
        /// <summary>
        /// Set to true by the receive handler once any complete frame arrives; ClosePort does not
        /// clear it.
        /// </summary>
        bool _isConnected;

        #endregion

        #region Public Properties
        public delegate void processCmdHandler(CommunicationManager comm, EventArgs cmdEventArgs);
        public event processCmdHandler cmdEvent;

        public string BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }
        public string Parity
        {
            get { return _parity; }
            set { _parity = value; }
        }
        public string StopBits
        {
            get { return _stopBits; }
            set { _stopBits = value; }
        }
        public string DataBits
        {
            get { return _dataBits; }
            set { _dataBits = value; }
        }
        public string PortName
        {
            get { return _portName; }
            set { _portName = value; }
        }
        public TransmissionType CurrentTransmissionType 
        { 
            get { return _transType; } 
            set { _transType = value; } 
        }
        public RichTextBox DisplayWindow
        {
            get { return _displayWindow; }
            set { _displayWindow = value; }
        }
        public string LastCmd
        {
            get { return _lastCmd; }
            set { _lastCmd = value; }
        }
        public bool IsConnected
        {
            get { return _isConnected; }
            set { _isConnected = value; }
        }
        /// <summary>
        /// 256 bytes leaves room for the frame limit in the receive handler: it resets once the
        /// length passes 200, so the highest index written is 201.
        /// </summary>
        public byte[] receiveBuffer = new byte[256];
        public int receiveBufferLen = 0;

        #endregion

        #region Enums
        /// <summary>
        /// Text parses incoming frames; Hex makes WriteData send the string just as Text does, and
        /// makes the receive handler discard input.
        /// </summary>
        public enum TransmissionType { Text, Hex }

        public enum MessageType { Incoming, Outgoing, Normal, Warning, Error, Info }
        #endregion

        #region Constructors
        public CommunicationManager(string baud, string par, string sBits, string dBits, string name, RichTextBox rtb, string lastCmd)
        {
            _baudRate = baud;
            _parity = par;
            _stopBits = sBits;
            _dataBits = dBits;
            _portName = name;
            _displayWindow = rtb;
            _lastCmd = lastCmd;
            // The handler is attached once per instance; on Mono the polling thread started by
            // OpenPort calls it directly as well.
            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
        }

        public CommunicationManager()
        {
            // The parity and stop-bit strings must be names in the Parity and StopBits enums,
            // since OpenPort turns them back into values with Enum.Parse.
            _baudRate = "9600";
            _parity = "None";
            _stopBits = "One";
            _dataBits = "8";
            _portName = "COM1";
            _displayWindow = null;
            _lastCmd = string.Empty;
            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
        }
        #endregion

        #region WriteData
		
		/// <summary>
		/// Drops unread input and unsent output; if the port is not open the discard calls throw
		/// and the exception is ignored.
		/// </summary>
		public void Flush()
		{
				try{
					comPort.DiscardInBuffer();
					comPort.DiscardOutBuffer();
				}
				catch (Exception){}
		}
	 
        public void WriteHexString(string hexString)
        {
            // Conversion runs outside the try, so malformed hex reaches the caller as an
            // exception, while errors from opening or writing are ignored.
            byte[] hexBytes = HexToByte(hexString);
            try
            {
                // Opening here does not apply the stored settings; only OpenPort copies them onto
                // comPort and, on Mono, starts the polling thread.
                if (!comPort.IsOpen)
                    comPort.Open();

                comPort.Write(hexBytes, 0, hexBytes.Length);
            }
            catch (Exception) {  }
        }


        public void WriteDataNoNL(string msg)
        {
            try
            {
                if (!comPort.IsOpen)
                    comPort.Open();

                // Write(string) sends the text with the port's encoding and adds no NewLine.
                comPort.Write(msg);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Both modes write the string unchanged; the caller gets no sign of a failed open or
        /// write.
        /// </summary>
        public void WriteData(string msg)
        {
            switch (CurrentTransmissionType)
            {
                case TransmissionType.Text:
                    try
                    {
                        if (!comPort.IsOpen)
                            comPort.Open();

                        comPort.Write(msg);
                    }
                    catch (Exception) { }
                    
                    break;
                case TransmissionType.Hex:
                    try
                    {
                        if (!comPort.IsOpen)
                            comPort.Open();
	                    comPort.Write(msg);
                    }
                    catch (Exception) { }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Spaces are removed and each pair of digits becomes one byte, e.g. "0A 1F" gives { 0x0A,
        /// 0x1F }; an odd digit count or a non-hex pair throws.
        /// </summary>
        private byte[] HexToByte(string msg)
        {
            //remove any spaces from the string
            msg = msg.Replace(" ", "");

            //create a byte array the length of the
            //divided by 2 (Hex is 2 characters in length)
            byte[] comBuffer = new byte[msg.Length / 2];

            //loop through the length of the provided string
            for (int i = 0; i < msg.Length; i += 2)

                //convert each set of 2 characters to a byte
                //and add to the array
                comBuffer[i / 2] = Convert.ToByte(msg.Substring(i, 2), 16);

            //return the array
            return comBuffer;
        }

        /// <summary>
        /// In hex mode at most length - 1 bytes are printed, because num starts at 1 and the loop
        /// stops once it passes length; for length 3 only the first two bytes come out. Text mode
        /// converts the first length bytes.
        /// </summary>
        private string ByteArrayToString(byte[] comByte, bool displayAsHex, int length)
        {
            int num = 1;

            //create a new string builder to construct the message
            StringBuilder returnString = new StringBuilder(comByte.Length);

            //loop through each byte in the array
            foreach (byte singleByte in comByte)
            {
                //convert the byte to a string and add it to the string
                if (!displayAsHex)
                {
                    if (num++ > length)
                        break;
                    returnString.Append((char)singleByte);
                }else{
                    // Two uppercase digits per byte with no separator, e.g. 0x7E gives "7E".
                    returnString.Append(string.Format("{0:X2}", singleByte));
                    num++;
                    if (num > length)
                        break;
                }
            }
            //return the constructed string builder as a string
            return returnString.ToString();
        }
        #endregion

        #region DisplayData

        [STAThread]
        private void DisplayData(MessageType type, string msg)
        {
            // The receive event runs on a serial port worker thread, so LastCmd and cmdEvent are
            // handled on the window's UI thread; this needs a display window whose handle already
            // exists. It is posted, not waited for, so closing the port from the UI thread cannot
            // wait on a receive thread that waits on the UI thread.
            _displayWindow.BeginInvoke(new EventHandler(delegate
            {
                // LastCmd is set for every message type before handlers run, so a cmdEvent handler
                // reads the frame from comm.LastCmd; cmdEventArgs carries nothing frame-specific.
                _lastCmd = msg;
                if (type == MessageType.Incoming)
                {
                    _lastCmd = msg;
                    if (cmdEvent != null)
                    {
                        // A failing handler is ignored, so it cannot stop the UI thread.
                        try { cmdEvent(this, cmdEventArgs); }
                        catch (Exception) { }
                    }
                }
                
            }
            ));
        }

        #endregion

        #region Close/Open Ports

        /// <summary>
        /// The port is closed first because the port name cannot be changed while it is open. A
        /// non-numeric baud or data-bits string, an enum name that does not match, or a failed open
        /// all give false.
        /// </summary>
        public bool OpenPort()
        {
            try
            {
                if (comPort.IsOpen) { comPort.Close(); }

                comPort.BaudRate = int.Parse(_baudRate);
                comPort.DataBits = int.Parse(_dataBits);
                comPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), _stopBits);
                comPort.Parity = (Parity)Enum.Parse(typeof(Parity), _parity);
                comPort.PortName = _portName;
                // RTS is raised while open and dropped again by ClosePort.
                comPort.RtsEnable = true;

                comPort.Open();
                // Mono never raises DataReceived, so there a background thread hands arriving
                // bytes to the same handler for as long as the port is open.
                if (Type.GetType("Mono.Runtime") != null)
                    new System.Threading.Thread(pollPort) { IsBackground = true }.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Checks for pending bytes every 10 ms and passes null event args, which the receive
        /// handler does not use. It ends once the port is closed or any call throws.
        /// </summary>
        private void pollPort()
        {
            try
            {
                while (comPort.IsOpen)
                {
                    if (comPort.BytesToRead > 0)
                        comPort_DataReceived(comPort, null);
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The partial frame in receiveBuffer and the IsConnected flag are left as they are, so a
        /// reopened port continues from that state.
        /// </summary>
        public bool ClosePort()
        {
            try
            {
            	comPort.RtsEnable = false;
                comPort.Close();
                return true;
            }
            catch (Exception) { return false; }
        }

        #endregion

        #region Misc Set Functions

        /// <summary>
        /// The object must be a ComboBox; names are appended without clearing, so calling twice
        /// lists each one twice.
        /// </summary>
        public void SetParityValues(Object obj)
        {
            foreach (string str in Enum.GetNames(typeof(Parity)))
            {
                ((ComboBox)obj).Items.Add(str);
            }
        }

        public void SetStopBitValues(Object obj)
        {
            foreach (string str in Enum.GetNames(typeof(StopBits)))
            {
                ((ComboBox)obj).Items.Add(str);
            }
        }

        /// <summary>
        /// Lists the port names the system reports at the moment of the call.
        /// </summary>
        public void SetPortNameValues(Object obj)
        {
            foreach (string str in SerialPort.GetPortNames())
            {
                ((ComboBox)obj).Items.Add(str);
            }
        }
        #endregion

        #region Recieved
		
		/// <summary>
		/// Handles both event and poll calls. In Text mode it reads the bytes counted at entry, one
		/// per loop. A frame starts at the first byte above 32, so leading spaces, CR and LF are
		/// skipped. A '~' starts a tilde frame, which ends at the next '~'. Any other frame ends at
		/// CR. Example: "AB\r" gives the text "AB\r", CR included. "~12~" gives length 4 and the
		/// hex text "7E31327E".
		/// </summary>
		private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			switch (CurrentTransmissionType)
            {
                case TransmissionType.Text:

                    // Bytes that arrive after this count is taken are left for the next event or
                    // poll.
                    int bytes = comPort.BytesToRead;
                    byte[] buffer = new byte[bytes];
                    for (int i = 0; i < bytes; i++)
                    {
                        // An exception while handling one byte, such as a timeout or a null
                        // display window, only skips the rest of that byte; the loop goes on.
                        try
                        {
                            // Reads into buffer[0] only; the rest of buffer is never used.
                            comPort.Read(buffer, 0, 1);
                            if (receiveBufferLen == 0)
                            {
                                if (buffer[0] > 32)
                                {
                                    receiveBuffer[receiveBufferLen] = buffer[0];
                                    // Keeps a zero after the last byte; the string conversion
                                    // relies on receiveBufferLen, not on this terminator.
                                    receiveBuffer[receiveBufferLen + 1] = 0;
                                    receiveBufferLen++;
                                }
                            }
                            else
                            {
                                receiveBuffer[receiveBufferLen] = buffer[0];
                                receiveBuffer[receiveBufferLen + 1] = 0;
                                receiveBufferLen++;
                            }

                            if (receiveBufferLen > 200)
                            {
                                receiveBufferLen = 0;
                                // Clearing the first byte matters because the '~' and CR tests
                                // below use receiveBuffer[0] to tell which kind of frame is open.
                                receiveBuffer[0] = 0;
                            }
                            // A '~' arriving inside a text frame discards that partial frame and
                            // starts a tilde frame with the '~' as its first byte.
                            if ((receiveBuffer[0] != '~') && (buffer[0] == '~'))
                            {
                                receiveBufferLen = 0;
                                receiveBuffer[receiveBufferLen] = buffer[0];
                                receiveBuffer[receiveBufferLen + 1] = 0;
                                receiveBufferLen++;
                            }
                            if ((buffer[0] == 0x0D && receiveBuffer[0] != '~') || (buffer[0] == '~' && receiveBufferLen > 1))
                            {
                                // The frame kind is chosen by its first byte: a leading '~'
                                // renders every byte as two hex digits, otherwise the bytes are
                                // taken as characters.
                                string msg = ByteArrayToString(receiveBuffer, (receiveBuffer[0] == '~'), receiveBufferLen);
                            	_isConnected = true;
                                if (_isConnected)
                                {
                                	
									// Text frames starting with ';' are dropped; tilde frames
									// render starting with "7E", so this test never drops them.
									if (!msg.StartsWith(";"))
										DisplayData(MessageType.Incoming, msg);
                                    
                                }
                                // The buffer is reset after every finished frame, including
                                // dropped ones.
                                receiveBufferLen = 0;
                                receiveBuffer[0] = 0;
                                
                            
                            }
                        }
                        catch (Exception) { }
                    }
                    break;
                case TransmissionType.Hex:
                    try
                    {
                        
                        // Pending input is read and thrown away; receiveBuffer and LastCmd are
                        // left untouched.
                        comPort.ReadExisting();
                    }
                    catch (Exception) { }
                    break;
                default:
                    break;
            }
		}
		#endregion
    }
}
