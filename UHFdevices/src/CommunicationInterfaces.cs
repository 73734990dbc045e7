using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UHFdevices;

namespace CommunicationInterfaces
{
    /// <summary>
    /// The line-based link to a reader that UHFReader and the model classes talk through.
    /// </summary>
    public interface ICommunicationInterface
    {
        void send(string toSend);
        string read();
        void setnewline(string newline);
        void sendRequest(string request);
        Answer readAnswer();
        void CloseConnection();
    }

    /// <summary>
    /// The lines of one answer, without checksum and without the end-of-frame line.
    /// </summary>
    public class Answer
    {
        public List<string> answerstrings = new List<string>();
    }

    /// <summary>
    /// Framing shared by all links: raw lines, checksum-framed requests and answers up to the
    /// end-of-frame line. A background thread collects what the reader sends, so a time-out never
    /// leaves the stream half read.
    /// </summary>
    public abstract class StreamInterface : ICommunicationInterface
    {
        // Silence longer than this ends read() and readAnswer() with a TimeoutException.
        internal const int _timeout = 3000;

        private Stream _stream;
        private string _newline = "\r";
        private readonly StringBuilder _received = new StringBuilder();
        private bool _closed = false;

        protected void Open(Stream stream)
        {
            _stream = stream;
            Thread receiver = new Thread(this._Receive);
            receiver.IsBackground = true;
            receiver.Start();
        }

        private void _Receive()
        {
            byte[] buffer = new byte[1024];
            try
            {
                int count;
                while ((count = _stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    lock (_received)
                    {
                        _received.Append(Encoding.ASCII.GetString(buffer, 0, count));
                        Monitor.PulseAll(_received);
                    }
                }
            }
            catch { }
            // The reader closed the link, or CloseConnection did.
            lock (_received)
            {
                _closed = true;
                Monitor.PulseAll(_received);
            }
        }

        public void setnewline(string newline)
        {
            _newline = newline;
        }

        public void send(string toSend)
        {
            if (_closed)
            {
                throw new ObjectDisposedException("Communication interface");
            }
            try
            {
                byte[] data = Encoding.ASCII.GetBytes(toSend);
                _stream.Write(data, 0, data.Length);
                _stream.Flush();
            }
            catch (IOException e)
            {
                CloseConnection();
                throw new ObjectDisposedException("Communication interface", e);
            }
        }

        public string read()
        {
            lock (_received)
            {
                DateTime deadline = DateTime.Now.AddMilliseconds(_timeout);
                int end;
                while ((end = _received.ToString().IndexOf(_newline, StringComparison.Ordinal)) < 0)
                {
                    if (_closed)
                    {
                        throw new ObjectDisposedException("Communication interface");
                    }
                    int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
                    if (left <= 0 || !Monitor.Wait(_received, left))
                    {
                        throw new TimeoutException("No answer from reader");
                    }
                }
                string line = _received.ToString(0, end);
                _received.Remove(0, end + _newline.Length);
                return line;
            }
        }

        public void sendRequest(string request)
        {
            send(request + " " + UHFReader._computeCRC(request + " ") + _newline);
        }

        public Answer readAnswer()
        {
            Answer answer = new Answer();
            string error = null;
            while (true)
            {
                string line = read();
                if (!UHFReader._checkCRC(line))
                {
                    error = "Checksum error in line received from reader: " + line;
                    continue;
                }
                string text = line.Substring(0, line.Length - 4).Trim();
                if (text == "EOF")
                {
                    break;
                }
                // Parser errors (BOF to WDL) are thrown once the answer has been read to its end;
                // tag errors stay answer lines.
                if (Enum.IsDefined(typeof(ErrorTypes), text) && (ErrorTypes)Enum.Parse(typeof(ErrorTypes), text) <= ErrorTypes.WDL)
                {
                    error = "Parser error detected - if using direct mode please check string sent, otherwise contact support. Error message: " + text;
                }
                answer.answerstrings.Add(text);
            }
            if (error != null)
            {
                throw new InvalidOperationException(error);
            }
            return answer;
        }

        public void CloseConnection()
        {
            lock (_received)
            {
                _closed = true;
                _received.Length = 0;
                Monitor.PulseAll(_received);
            }
            _stream.Close();
        }
    }

    /// <summary>
    /// A reader on the network, reached over TCP/IP.
    /// </summary>
    public class EthernetInterface : StreamInterface
    {
        public EthernetInterface(string ipAddress, int tcpPort)
        {
            TcpClient client = new TcpClient();
            client.NoDelay = true;
            client.Connect(ipAddress, tcpPort);
            Open(client.GetStream());
        }
    }

    /// <summary>
    /// A reader on a serial port: 8 data bits, no parity, one stop bit.
    /// </summary>
    public class SerialInterface : StreamInterface
    {
        public SerialInterface(int baudRate, string portName)
        {
            SerialPort port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
            port.Open();
            Open(port.BaseStream);
        }
    }

    /// <summary>
    /// A reader on USB. Its USB port is a USB-serial bridge, so the device node is opened as a
    /// serial port at the given baud rate.
    /// </summary>
    public class USBInterface : SerialInterface
    {
        public USBInterface(USBDevice device, int baudRate) : base(baudRate, device.SerialNumber)
        {
        }
    }

    /// <summary>
    /// A USB reader as a device node, e.g. /dev/ttyUSB0.
    /// </summary>
    public class USBDevice
    {
        public string Description;
        public string SerialNumber;
        public Int64 ID;
        public Int64 LocID;

        public USBDevice(string description, Int64 id, Int64 locID, string serialNumber)
        {
            Description = description;
            ID = id;
            LocID = locID;
            SerialNumber = serialNumber;
        }
    }

    public class USBDeviceFinder
    {
        /// <summary>
        /// Lists the USB-serial device nodes; ID and LocID are the node's place in the list.
        /// </summary>
        public List<USBDevice> FindUSBDevices()
        {
            List<USBDevice> devices = new List<USBDevice>();
            foreach (string node in SerialPort.GetPortNames())
            {
                if (node.StartsWith("/dev/ttyUSB") || node.StartsWith("/dev/ttyACM"))
                {
                    devices.Add(new USBDevice(node, devices.Count, devices.Count, node));
                }
            }
            return devices;
        }
    }
}
