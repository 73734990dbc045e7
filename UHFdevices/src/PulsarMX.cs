/*
 * Opens a PulsarMX reader over TCP, a serial port or USB and records the ETSI or FCC RF standard
 * chosen for it. The three constructors share one sequence. It sets fixed capabilities of two
 * input pins, four output pins and the RF flag, checks the arguments, takes a named system mutex
 * keyed by address, port name or USB serial number, then sends a REV query whose reply must begin
 * with the PULSAR_MX tag and show a firmware version no older than the minimum, and ends with
 * _StartupSequence. Any failure after the argument checks sends RST, closes the link and the
 * mutex, and rethrows wrapped in InvalidOperationException.
 */
using System;
using CommunicationInterfaces;
using System.Threading;
using System.Globalization;

namespace UHFdevices
{
    /// <summary>
    /// Reader object for the Intermec Pulsar family readers
    /// </summary>
    public class PulsarMX : UHFReader
    {//REV returned PULSAR_MX        
        /// <summary>
        /// Opens the reader over TCP at ipAddress and tcpPort; standard must be "ETSI" or "FCC" in
        /// any letter case.
        /// </summary>
        public PulsarMX(string ipAddress, int tcpPort, string standard)
        {
            local_numberInputPins = 2;
            local_numberOutputPins = 4;
            local_ReaderType = ReaderType.PulsarMX;
            // Set true here, while the DwarfG2_XR constructors set it false.
            local_RF_Flag = true;
            local_antennaSelected = 1; //Pulsar reader has always antenna 1
            local_CNT = 32; //Pulsar: always 32 Counters for operations
            // Port and standard checks sit outside the try, so their exceptions reach the caller
            // unwrapped, and a null standard throws NullReferenceException on ToUpper.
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
                // Named after the IP address; flag is false when that name is already open in this
                // or another process, and the constructor then stops.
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
                string firmware = local_devicehandle.read();
                // A reply from a different model, or any reply not starting with this 15-character
                // tag, stops construction.
                if (!(firmware.StartsWith("PULSAR_MX      ")))
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + firmware.PadRight(15).Substring(0, 15));
                }
                // The digits at index 19 and 21 form the version: "01" and "07" give the text
                // "01.07" and the number 1 + 7/100 = 1.07, which is then compared with
                // _minFirmwareVersion. A reply too short for these positions throws into the catch
                // below.
                local_firmwareversion = firmware.Substring(19, 2) + "." + firmware.Substring(21, 2);
                local_firmwareversion_d = Double.Parse(firmware.Substring(19, 2)) + (Double.Parse(firmware.Substring(21, 2)) / 100.0);
                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }
                // Only "ETSI" or "FCC" can reach this line, so Contains("ETS") separates the two.
                local_RFStandard = (standard.ToUpper().Contains("ETS") ? RFStandards.ETSI : RFStandards.FCC);
                _StartupSequence();
            }
            catch (Exception ex)
            {
                // Errors from the reset and close steps are ignored so the exception that started
                // the cleanup is the one passed on.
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
                    // Releases ownership; closing below frees the lock name so a later attempt
                    // can open the reader.
                    local_mutex.ReleaseMutex();
                }
                catch { }
                try
                {
                    local_mutex.Close();
                }
                catch { }
                // The original failure is kept as InnerException.
                throw new InvalidOperationException("PulsarMX(string, int, string): Reader object could not be created", ex);
            }
            finally
            {
                // Also runs after success: ownership is returned but the mutex stays open, which
                // keeps its name taken for other objects aimed at the same reader. After a failure
                // the mutex was already released and closed, and the exception from this second
                // call is swallowed.
                try
                {
                    local_mutex.ReleaseMutex();
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the reader on a serial port at a fixed 115200 baud, using the port name as the
        /// mutex name.
        /// </summary>
        public PulsarMX(string portName, string standard)
        {
            local_numberInputPins = 2;
            local_numberOutputPins = 4;
            local_ReaderType = ReaderType.PulsarMX;
            local_RF_Flag = true;
            local_antennaSelected = 1; //Pulsar reader has always antenna 1
            local_CNT = 32; //Pulsar: always 32 Counters for operations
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
                // The rate passed here is also stored in _baudrate two lines below.
                local_devicehandle = new SerialInterface(115200, portName);
                local_COMPort = portName;
                _baudrate = 115200;
                local_devicehandle.setnewline("\r");
                local_devicehandle.send("REV\r");
                string firmware = local_devicehandle.read();
                // Same model check as the TCP constructor.
                if (!(firmware.StartsWith("PULSAR_MX      ")))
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
                // Same cleanup order as the TCP constructor: RST sent twice with pauses, close the
                // link, then release and close the mutex.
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
                throw new InvalidOperationException("PulsarMX(string, string): Reader object could not be created", ex);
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
        /// Opens the reader through the wrapped USB device at 115200 baud; its serial number names
        /// the mutex.
        /// </summary>
        public PulsarMX(USBDevice device, string standard)
        {
            // A null device throws NullReferenceException here, before any argument check and
            // outside the try.
            CommunicationInterfaces.USBDevice usbdevice = device._usbdev;

            local_numberInputPins = 2;
            local_numberOutputPins = 4;
            local_ReaderType = ReaderType.PulsarMX;
            local_RF_Flag = true;
            local_antennaSelected = 1; //Pulsar reader has always antenna 1
            local_CNT = 32; //Pulsar: always 32 Counters for operations
            if (!(standard.ToUpper() == "ETSI" || standard.ToUpper() == "FCC"))
            {
                throw new ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }
            try
            {
                bool flag;
                // Uses the inner device's serial number, so edits to the public fields of the
                // wrapper do not affect the lock name.
                local_mutex = new Mutex(false, usbdevice.SerialNumber, out flag);
                if (flag == false)
                {//other instance of this application or another using our reader
                    throw new InvalidOperationException("Reader is already being used by other software");
                }
                if (local_mutex.WaitOne(100, false) == false)
                {//waited 100ms and didn't get a hold of the reader port... bad news
                    throw new InvalidOperationException("Couldn't acquire port");
                }
                // The wrapper itself is stored in local_USBDevice on the next line.
                local_devicehandle = new USBInterface(usbdevice, 115200);
                local_USBDevice = device;
                local_devicehandle.setnewline("\r");
                local_devicehandle.send("REV\r");
                string firmware = local_devicehandle.read();
                if (!(firmware.StartsWith("PULSAR_MX      ")))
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
                throw new InvalidOperationException("PulsarMX(string, int, string): Reader object could not be created", ex);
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
        /// Finalizer path: passes false to Dispose, as the dispose pattern does for a call from the
        /// finalizer.
        /// </summary>
        ~PulsarMX()
        {
            Dispose(false);
        }
    }
}
