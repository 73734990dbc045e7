/*
 * Connects to a Dwarf G2 reader over TCP/IP, serial or USB through three constructors that share
 * one flow. Each sets model defaults, validates the RF standard (and the port for TCP), then takes
 * a named mutex keyed by the address, port name or USB serial number, so a second object for the
 * same name fails. It sends REV and requires the reply to begin with the DWARFG2 name padded to 15
 * characters. It then parses and checks the firmware version, stores ETSI or FCC and runs the
 * start-up sequence. On any error inside that block it resets the device, closes the link and
 * mutex, and rethrows wrapped.
 */
using System;
using System.Threading;
using System.Globalization;

namespace UHFdevices
{
    /// <summary>
    /// Dwarf-G2 reader device
    /// </summary>
    /// <example><code><include file="csharp_examples/DwarfG2Reader.cs" /></code></example>
#pragma warning disable CS1591
    public class DwarfG2 : UHFReader
    {
        /// <summary>
        /// Create a new Dwarf G2 reader object using TCP/IP network connection
        /// </summary>
        /// <param name="ipAddress">IP address of the reader</param>
        /// <param name="tcpPort">TCP Port of the reader</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DwarfG2Reader_Network.cs" /></code></example>
        public DwarfG2(string ipAddress, int tcpPort, string standard)
        {
            // Eight inputs and eight outputs are recorded for this model. The other defaults match
            // the other reader classes.
            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;

            // The range 1–65535 is enforced before the try, so a bad port throws
            // ArgumentOutOfRangeException directly and no mutex is created.
            if (tcpPort > 65535 || tcpPort < 1)
            {
                throw new System.ArgumentOutOfRangeException("tcpPort", "tcpPort has to be between 1 and 65535!");
            }

            // The check ignores letter case, because only the upper-cased text must equal ETSI or
            // FCC.
            if ((standard.ToUpper() != "ETSI") && (standard.ToUpper() != "FCC"))
            {
                throw new System.ArgumentOutOfRangeException("standard","standard has to be either ETSI or FCC!");
            }

            try
            {
                bool createdNew;
                // createdNew is false when a handle to this name is already open. This is how an
                // object that still holds its handle after construction blocks a second one.
                local_mutex = new Mutex(false, ipAddress, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                // Ownership is taken for up to 100 ms so that the setup below runs while this
                // object owns the mutex. The finally block gives it back.
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                };

                local_devicehandle = new CommunicationInterfaces.EthernetInterface(ipAddress, tcpPort);

                local_IPAddress = ipAddress;
                local_TCPPort = tcpPort;

                local_devicehandle.setnewline("\r");

                // REV requests the identity line that is used for both the model check and the
                // version check.
                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                // Because the name is padded with spaces to 15 characters, a reply for a longer
                // name that starts with DWARFG2, such as DWARFG2_ISR, does not match.
                if (readResult.StartsWith("DWARFG2        ") != true)
                {
                    // A reply under 15 characters is padded, so Substring cannot fail while the
                    // message is built.
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // The major version is at index 19 and the minor at 21, two digits each. For
                // example "02" and "15" give "02.15" and 2 + 15/100 = 2.15. A shorter reply or
                // non-digit text throws and is caught below.
                local_firmwareversion = readResult.Substring(19, 2) + '.' + readResult.Substring(21, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(19, 2)) + double.Parse(readResult.Substring(21, 2)) / 100.0;

                // The comparison uses the numeric form, so 2.15 passes a minimum of, say, 2.10,
                // while 2.05 does not.
                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                // Only ETSI and FCC can reach this line, so a match on ETS means ETSI.
                local_RFStandard = (standard.ToUpper().Contains("ETS") == true) ? RFStandards.ETSI : RFStandards.FCC;

                // Start-up runs last. If it throws, the catch still resets the device and closes
                // the link and mutex.
                _StartupSequence();
            }
            catch (Exception egen)
            {
                // The cleanup order is RST line, 200 ms, RST via sendRequest, 20 ms, close. A
                // single empty catch covers all five, so an exception at any step skips the
                // remaining ones.
                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }
                // Closing frees the mutex name for a later attempt. If ownership was never taken,
                // the release throws and Close still runs.
                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                // The original error is kept as InnerException.
                throw new InvalidOperationException("DwarfG2(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                // This runs on success as well. It gives up ownership but keeps the handle in
                // local_mutex, so the name stays in use and later objects for it still fail the
                // createdNew check. After the catch has closed the mutex, this call throws and is
                // ignored.
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        /// <summary>
        /// Create a new Dwarf G2 reader object using serial port connection
        /// </summary>
        /// <param name="portName">the name of the serial port</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DwarfG2Reader_COM.cs" /></code></example>
        public DwarfG2(string portName,string standard)
        {
            // Serial overload. There is no port number, so the standard is the only argument
            // check.
            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;

            if ((standard.ToUpper() != "ETSI") && (standard.ToUpper() != "FCC"))
            {
                throw new System.ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }

            try
            {
                bool createdNew;
                // The serial port name is used as the mutex name.
                local_mutex = new Mutex(false, portName, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                }

                // The baud rate is fixed at 115200, and _baudrate stores that value to match.
                local_devicehandle = new CommunicationInterfaces.SerialInterface(115200, portName);

                local_COMPort = portName;
                _baudrate = 115200;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                if (readResult.StartsWith("DWARFG2        ") != true)
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // The layout matches the network reply: major digits at index 19 and minor digits
                // at index 21.
                local_firmwareversion = readResult.Substring(19, 2) + '.' + readResult.Substring(21, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(19, 2)) + double.Parse(readResult.Substring(21, 2)) / 100.0;

                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                local_RFStandard = (standard.ToUpper().Contains("ETS") == true) ? RFStandards.ETSI : RFStandards.FCC;

                _StartupSequence();
            }
            catch (Exception egen)
            {
                // The same reset-then-close order as the network overload, and the same rule that
                // one failing step skips the rest.
                try {local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST");Thread.Sleep(20); local_devicehandle.CloseConnection();} catch { }
                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                throw new InvalidOperationException("DwarfG2(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        /// <summary>
        /// Create a new Dwarf G2 reader object using USB connection
        /// </summary>
        /// <param name="device">USBDevice object found using UHFReader.find()</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DwarfG2Reader_USB.cs" /></code></example>
        public DwarfG2(USBDevice device, string standard)
        {
            // A null device fails here with NullReferenceException, before the standard check and
            // outside the try.
            CommunicationInterfaces.USBDevice usbdev = device._usbdev;

            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;

            if (standard.ToUpper() != "ETSI" && standard.ToUpper() != "FCC")
            {
                throw new System.ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }

            try
            {
                bool createdNew;
                // The mutex is keyed by the USB serial number, so the lock does not depend on
                // which port the device uses.
                local_mutex = new Mutex(false, usbdev.SerialNumber, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }
                if (!local_mutex.WaitOne(100, false)) { throw new InvalidOperationException("Couldn't acquire port"); }

                // Only local_USBDevice is recorded on this path. The address, port and baud fields
                // are not set.
                local_devicehandle = new CommunicationInterfaces.USBInterface(usbdev, 115200);

                local_USBDevice = device;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                if (readResult.StartsWith("DWARFG2        ") != true)
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                local_firmwareversion = readResult.Substring(19, 2) + '.' + readResult.Substring(21, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(19, 2)) + double.Parse(readResult.Substring(21, 2)) / 100.0;

                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                local_RFStandard = (standard.ToUpper().Contains("ETS") == true) ? RFStandards.ETSI : RFStandards.FCC;

                _StartupSequence();
            }
            catch (Exception egen)
            {

                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }

                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                throw new InvalidOperationException("DwarfG2(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        //******************** Finalizers********************
        ~DwarfG2()
        {
            // Dispose(false) is the finalizer form of the Dispose pattern, which leaves other
            // managed objects alone.
            Dispose(false);
        }
    }
}
