/*
 * Opens a DwarfG2_XR reader over TCP, a serial port or USB, checks what the device reports about
 * itself, and stores the connection and reader settings in the local_ fields. Each of the three
 * constructors follows one sequence. It sets the fixed pin and counter counts, validates its
 * arguments, takes a named system mutex keyed by the address, port name or USB serial number,
 * opens the interface, sends REV and parses the reader type and firmware version from the reply,
 * then calls _StartupSequence. On any failure inside that sequence it sends RST, closes the link
 * and the mutex, and throws a wrapping InvalidOperationException. USBDevice and USBDeviceFinder
 * wrap the CommunicationInterfaces USB types so callers can list USB readers and pass one to the
 * USB constructor.
 */
using System;
using System.Collections.Generic;
using CommunicationInterfaces;
using System.Threading;
using System.Globalization;

namespace UHFdevices
{
    /// <summary>
    /// Reader object for the Intermec DwarfG2 family readers, especially the XR version
    /// </summary>
    public class DwarfG2_XR : UHFReader
    {
        /// <summary>
        /// Opens the reader over TCP at ipAddress and tcpPort for the given RF standard, which must
        /// be "ETSI" or "FCC" in any letter case.
        /// </summary>
        public DwarfG2_XR(string ipAddress, int tcpPort, string standard)
        {
            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2_XR;
            local_RF_Flag = false;
            local_antennaSelected = 1; //DwarfG2_XR reader has always antenna 1
            local_CNT = 32; //DwarfG2_XR: always 32 Counters for operations
            // These checks run before the try block, so their ArgumentOutOfRangeException reaches
            // the caller unwrapped, while no mutex or connection exists yet; a null standard fails
            // on ToUpper with NullReferenceException in the same way.
            if (tcpPort > 65535 || tcpPort < 1)
            {
                throw new ArgumentOutOfRangeException("tcpPort", "tcpPort has to be between 1 and 65535!");
            }
            if (!(standard.ToUpper() == "ETSI" || standard.ToUpper() == "FCC"))
            {
                throw new ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }

            try
            {
                bool flag;
                // The mutex name is the IP address, so two objects aimed at the same address, in
                // this or another process, collide; flag is false when the name was already open
                // elsewhere.
                local_mutex = new Mutex(false, ipAddress, out flag);
                if (flag == false)
                {//other instance of this application or another using our reader
                    throw new InvalidOperationException("Reader is already being used by other software");
                }
                if (local_mutex.WaitOne(100, false) == false)
                {//waited 100ms and didn't get a hold of the reader port... bad news
                    throw new InvalidOperationException("Couldn't acquire port");
                }
                local_devicehandle = new EthernetInterface(ipAddress, tcpPort);
                local_IPAddress = ipAddress;
                local_TCPPort = tcpPort;
                local_devicehandle.setnewline("\r");
                local_devicehandle.send("REV\r");
                // The REV reply must start with the model name padded with spaces to 15
                // characters; any other start is treated as a different reader model.
                string firmware = local_devicehandle.read();
                if (!(firmware.StartsWith("DWARFG2_XR     ")))
                {
                    // PadRight(15) keeps Substring from throwing when the reply is shorter than 15
                    // characters, so the message always shows the first 15.
                    throw new InvalidOperationException("Wrong reader type detected: " + firmware.PadRight(15).Substring(0, 15));
                }
                // The version comes from fixed positions: two digits at index 19 and two at index
                // 21. For example "02" and "15" there give the text "02.15" and the number 2 +
                // 15/100 = 2.15; a reply shorter than 23 characters, or with non-numeric text
                // there, throws and lands in the catch below.
                local_firmwareversion = firmware.Substring(19, 2) + "." + firmware.Substring(21, 2);
                local_firmwareversion_d = Double.Parse(firmware.Substring(19, 2)) + (Double.Parse(firmware.Substring(21, 2)) / 100.0);
                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }
                // After the check above only "ETSI" or "FCC" can reach this line, so
                // Contains("ETS") picks the matching enum value.
                local_RFStandard = (standard.ToUpper().Contains("ETS") ? RFStandards.ETSI : RFStandards.FCC);
                // Runs last, only after the connection, the reader type and the firmware version
                // have all passed their checks.
                _StartupSequence();
            }
            catch (Exception ex)
            {
                // Sends RST as a raw line and again through sendRequest, pausing after each, then
                // closes the link; any exception here is swallowed so the original failure is the
                // one rethrown.
                try
                {
                    local_devicehandle.send("RST\r"); System.Threading.Thread.Sleep(200);
                    local_devicehandle.sendRequest("RST"); System.Threading.Thread.Sleep(20);
                    local_devicehandle.CloseConnection();
                }
                catch { }
                try
                {
                    // Releases the mutex and, below, closes it, even when it was never owned, so
                    // the reader name is free for a later attempt.
                    local_mutex.ReleaseMutex();
                }
                catch { }
                try
                {
                    local_mutex.Close();
                }
                catch { }
                // The original exception travels as InnerException, so the real cause stays
                // visible to the caller.
                throw new InvalidOperationException("DwarfG2_XR(string, int, string): Reader object could not be created", ex);
            }
            finally
            {
                // Runs on success as well. Ownership taken by WaitOne is given back, but
                // local_mutex stays open, and the open named mutex is what makes a later
                // constructor with the same name see flag false. On the failure path the catch has
                // already released and closed it, and the exception this call then raises is
                // swallowed.
                try
                {
                    local_mutex.ReleaseMutex();
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the reader on a serial port at a fixed 115200 baud; the port name also serves as
        /// the mutex name.
        /// </summary>
        public DwarfG2_XR(string portName, string standard)
        {
            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2_XR;
            local_RF_Flag = false;
            local_antennaSelected = 1; //DwarfG2_XR reader has always antenna 1
            local_CNT = 32; //DwarfG2_XR: always 32 Counters for operations
            // There is no port check here; only the standard is validated before the try block, so
            // its exception reaches the caller unwrapped.
            if (!(standard.ToUpper() == "ETSI" || standard.ToUpper() == "FCC"))
            {
                throw new ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }
            try
            {
                bool flag;
                local_mutex = new Mutex(false, portName, out flag);
                if (flag == false)
                {//other instance of this application or another using our reader
                    throw new InvalidOperationException("Reader is already being used by other software");
                }
                if (local_mutex.WaitOne(100, false) == false)
                {//waited 100ms and didn't get a hold of the reader port... bad news
                    throw new InvalidOperationException("Couldn't acquire port");
                }
                local_devicehandle = new SerialInterface(115200, portName);
                local_COMPort = portName;
                // Records the same rate that was passed to SerialInterface just above.
                _baudrate = 115200;
                local_devicehandle.setnewline("\r");
                local_devicehandle.send("REV\r");
                string firmware = local_devicehandle.read();
                if (!(firmware.StartsWith("DWARFG2_XR     ")))
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + firmware.PadRight(15).Substring(0, 15));
                }
                local_firmwareversion = firmware.Substring(19, 2) + "." + firmware.Substring(21, 2);
                local_firmwareversion_d = Double.Parse(firmware.Substring(19, 2)) + (Double.Parse(firmware.Substring(21, 2)) / 100.0);
                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }
                local_RFStandard = (standard.ToUpper().Contains("ETS") ? RFStandards.ETSI : RFStandards.FCC);
                _StartupSequence();
            }
            catch (Exception ex)
            {
                // Same cleanup as the TCP constructor: RST twice with pauses, close the link, then
                // release and close the mutex, ignoring the errors of each step.
                try
                {
                    local_devicehandle.send("RST\r");
                    System.Threading.Thread.Sleep(200);
                    local_devicehandle.sendRequest("RST"); System.Threading.Thread.Sleep(20);
                    local_devicehandle.CloseConnection();
                }
                catch { }
                try
                {
                    local_mutex.ReleaseMutex();
                }
                catch { }
                try
                {
                    local_mutex.Close();
                }
                catch { }
                // Carries the original exception as InnerException.
                throw new InvalidOperationException("DwarfG2_XR(string, int, string): Reader object could not be created", ex);
            }
            finally
            {
                try
                {
                    local_mutex.ReleaseMutex();
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the reader through the wrapped CommunicationInterfaces USB device at 115200 baud;
        /// the device serial number names the mutex.
        /// </summary>
        public DwarfG2_XR(USBDevice device, string standard)
        {
            // Only the inner _usbdev is used below, so edits to the public fields of device change
            // neither the device opened nor the mutex name. A null device throws
            // NullReferenceException here, outside the try and before the standard is checked.
            CommunicationInterfaces.USBDevice usbdevice = device._usbdev;

            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2_XR;
            local_RF_Flag = false;
            local_antennaSelected = 1; //DwarfG2_XR reader has always antenna 1
            local_CNT = 32; //DwarfG2_XR: always 32 Counters for operations
            if (!(standard.ToUpper() == "ETSI" || standard.ToUpper() == "FCC"))
            {
                throw new ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }
            try
            {
                bool flag;
                local_mutex = new Mutex(false, usbdevice.SerialNumber, out flag);
                if (flag == false)
                {//other instance of this application or another using our reader
                    throw new InvalidOperationException("Reader is already being used by other software");
                }
                if (local_mutex.WaitOne(100, false) == false)
                {//waited 100ms and didn't get a hold of the reader port... bad news
                    throw new InvalidOperationException("Couldn't acquire port");
                }
                local_devicehandle = new USBInterface(usbdevice, 115200);
                // The wrapper, not the inner device, is the value kept in local_USBDevice.
                local_USBDevice = device;
                local_devicehandle.setnewline("\r");
                local_devicehandle.send("REV\r");
                string firmware = local_devicehandle.read();
                if (!(firmware.StartsWith("DWARFG2_XR     ")))
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + firmware.PadRight(15).Substring(0, 15));
                }
                local_firmwareversion = firmware.Substring(19, 2) + "." + firmware.Substring(21, 2);
                local_firmwareversion_d = Double.Parse(firmware.Substring(19, 2)) + (Double.Parse(firmware.Substring(21, 2)) / 100.0);
                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }
                local_RFStandard = (standard.ToUpper().Contains("ETS") ? RFStandards.ETSI : RFStandards.FCC);
                _StartupSequence();
            }
            catch (Exception ex)
            {
                try
                {
                    local_devicehandle.send("RST\r"); System.Threading.Thread.Sleep(200);
                    local_devicehandle.sendRequest("RST"); System.Threading.Thread.Sleep(20);
                    local_devicehandle.CloseConnection();
                }
                catch { }
                try
                {
                    local_mutex.ReleaseMutex();
                }
                catch { }
                try
                {
                    local_mutex.Close();
                }
                catch { }
                throw new InvalidOperationException("DwarfG2_XR(string, int, string): Reader object could not be created", ex);
            }
            finally
            {
                try
                {
                    local_mutex.ReleaseMutex();
                }
                catch { }
            }
        }
        /// <summary>
        /// Finalizer path: passes false to Dispose, the value the dispose pattern uses for a call
        /// coming from the finalizer.
        /// </summary>
        ~DwarfG2_XR()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Simple unmanaged USB Device description
    /// </summary>
    public class USBDevice
    {
        //fully public for simple access to stored values
        public string Description;
        /// <summary>
        /// Copy of the inner serial number; the reader constructors build their mutex name from the
        /// inner object's value, not from this field.
        /// </summary>
        public string SerialNumber;
        public Int64 ID;
        public Int64 LocID;
        /// <summary>
        /// The wrapped CommunicationInterfaces device; it is internal, so within this library the
        /// reader constructors can reach it.
        /// </summary>
        internal CommunicationInterfaces.USBDevice _usbdev;

        /// <summary>
        /// Builds the inner device first and then copies its four values back, so the public fields
        /// hold what the inner object reports rather than the raw arguments.
        /// </summary>
        public USBDevice(string description, Int64 id, Int64 locID, string serialnumber)
        {
            _usbdev = new CommunicationInterfaces.USBDevice(description, id, locID, serialnumber);
            Description = _usbdev.Description;
            SerialNumber = _usbdev.SerialNumber;
            ID = _usbdev.ID;
            LocID = _usbdev.LocID;
        }
    }

    /// <summary>
    /// Holds no state; each FindUSBDevices call runs a fresh search.
    /// </summary>
    public class USBDeviceFinder
    {
        public USBDeviceFinder()
        {
        }
        /// <summary>
        /// Returns a list of Intermec RFID reader devices connected to USB
        /// </summary>
        /// <returns>List of readers connected by USB</returns>
        public List<USBDevice> FindUSBDevices()
        {
            // Devices come from the CommunicationInterfaces finder. Each one is rebuilt as a
            // wrapper from its four values, in the same order, and an empty search gives an empty
            // list.
            List<CommunicationInterfaces.USBDevice> _usbdevices = new CommunicationInterfaces.USBDeviceFinder().FindUSBDevices();
            List<USBDevice> usbdevices = new List<USBDevice>();
            foreach (CommunicationInterfaces.USBDevice usbdev in _usbdevices)
            {
                usbdevices.Add(new USBDevice(usbdev.Description, usbdev.ID, usbdev.LocID, usbdev.SerialNumber));
            }
            return usbdevices;
        }
    }
}
