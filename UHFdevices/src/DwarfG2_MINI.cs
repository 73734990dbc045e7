/*
 * Creates an object for a Dwarf G2 MINI reader over TCP/IP, serial or USB. Each constructor sets
 * model defaults with four inputs and four outputs, validates its arguments, claims a named mutex
 * for the address, port name or USB serial number and opens the link. Unlike the other reader
 * classes, it queries with RFW, tests the model name against the upper-cased reply and reads the
 * firmware digits at indexes 16 and 18. It then enforces the minimum firmware, stores ETSI or FCC
 * and runs the start-up sequence. Errors in that block reset the device, close the link and mutex,
 * and rethrow wrapped.
 */
using System;
using System.Threading;
using System.Globalization;

namespace UHFdevices
{
    /// <summary>
    /// Dwarf-G2 MINI robust device
    /// </summary>
    /// <example><code><include file="csharp_examples/DwarfG2_MINIReader.cs" /></code></example>
    #pragma warning disable CS1591
    public class DwarfG2_MINI : UHFReader
    {
        /// <summary>
        /// Create a new Dwarf G2 MINI reader object using TCP/IP network connection
        /// </summary>
        /// <param name="ipAddress">IP address of the reader</param>
        /// <param name="tcpPort">TCP Port of the reader</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DwarfG2_MINIReader_Network.cs" /></code></example>
        public DwarfG2_MINI(string ipAddress, int tcpPort, string standard)
        {
            // Four inputs and four outputs are recorded for this model. The remaining defaults
            // match the other readers.
            local_numberInputPins = 4;
            local_numberOutputPins = 4;
            local_ReaderType = ReaderType.DwarfG2_MINI;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;

            // Ports must lie in 1–65535. The check sits outside the try, so the exception is not
            // wrapped.
            if (tcpPort > 65535 || tcpPort < 1)
            {
                throw new System.ArgumentOutOfRangeException("tcpPort", "tcpPort has to be between 1 and 65535!");
            }

            // Both checks compare the upper-cased standard, so letter case does not matter.
            if ((standard.ToUpper() != "ETSI") && (standard.ToUpper() != "FCC"))
            {
                throw new System.ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }
            try
            {
                bool createdNew;
                // The address names the mutex, and an existing open handle for it makes createdNew
                // false.
                local_mutex = new Mutex(false, ipAddress, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                // This waits up to 100 ms for ownership, which the finally block releases again.
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                };

                local_devicehandle = new CommunicationInterfaces.EthernetInterface(ipAddress, tcpPort);

                local_IPAddress = ipAddress;
                local_TCPPort = tcpPort;

                local_devicehandle.setnewline("\r");

                // RFW is the identity query here, in place of REV. Its reply carries both the name
                // and the version.
                local_devicehandle.send("RFW\r");
                string readResult = local_devicehandle.read();

                // The reply is upper-cased before the test, so the name matches in any letter
                // case. This overload expects the name followed by one space.
                if (!readResult.ToUpper().StartsWith("DWARFG2_MINI "))
                {
                    // A reply under 15 characters is padded for the message.
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // The major digits are at 16–17 and the minor at 18–19. For example "01" and "20"
                // give "01.20" and 1 + 20/100 = 1.20. A reply under 20 characters or non-digit
                // text throws and is caught below.
                local_firmwareversion = readResult.Substring(16, 2) + '.' + readResult.Substring(18, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(16, 2)) + double.Parse(readResult.Substring(18, 2)) / 100.0;

                // The numeric comparison keeps two-digit minors in order, for example 1.09 below
                // 1.10.
                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                // Only ETSI or FCC pass validation, so containing ETS means ETSI.
                local_RFStandard = (standard.ToUpper().Contains("ETS") == true) ? RFStandards.ETSI : RFStandards.FCC;

                // Start-up runs only after the name, version and standard checks have all passed.
                _StartupSequence();
            }
            catch (Exception egen)
            {
                // The reset is sent as a raw RST line, then after 200 ms through sendRequest, then
                // after 20 ms the link closes. Because a single empty catch wraps the group, one
                // failure skips what follows.
                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }
                // Closing frees the name, also after a release without ownership throws.
                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                throw new InvalidOperationException("DwarfG2_MINI(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                // After success this drops ownership, but the handle stays open, so the name
                // remains taken. After failure the mutex is closed, and the exception from this
                // call is ignored.
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        /// <summary>
        /// Create a new Dwarf G2 MINI reader object using serial port connection
        /// </summary>
        /// <param name="portName">the name of the serial port</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DwarfG2_MINIReader_COM.cs" /></code></example>
        public DwarfG2_MINI(string portName, string standard)
        {
            // The same defaults as the network overload are used.
            local_numberInputPins = 4;
            local_numberOutputPins = 4;
            local_ReaderType = ReaderType.DwarfG2_MINI;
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
                // The serial port name is the mutex name.
                local_mutex = new Mutex(false, portName, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                }

                // The baud rate is fixed at 115200, and _baudrate records it.
                local_devicehandle = new CommunicationInterfaces.SerialInterface(115200,portName);

                local_COMPort = portName;
                _baudrate = 115200;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("RFW\r");
                string readResult = local_devicehandle.read();

                // Here the expected prefix is the name followed by two spaces, tested on the
                // upper-cased reply.
                if (!readResult.ToUpper().StartsWith("DWARFG2_MINI  "))
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // The same digit positions, 16 and 18, as in the network overload.
                local_firmwareversion = readResult.Substring(16, 2) + '.' + readResult.Substring(18, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(16, 2)) + double.Parse(readResult.Substring(18, 2)) / 100.0;

                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                local_RFStandard = (standard.ToUpper().Contains("ETS") == true) ? RFStandards.ETSI : RFStandards.FCC;

                _StartupSequence();
            }
            catch (Exception egen)
            {
                // This uses the same cleanup sequence and the same one-catch rule as the network
                // overload.
                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }
                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                throw new InvalidOperationException("DwarfG2_MINI(string, int, string): Reader object could not be created", egen);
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
        /// <example><code><include file="csharp_examples/DwarfG2_MINIReader_USB.cs" /></code></example>
        public DwarfG2_MINI(USBDevice device, string standard)
        {
            // A null device raises NullReferenceException here, before validation and outside the
            // try.
            CommunicationInterfaces.USBDevice usbdev = device._usbdev;

            local_numberInputPins = 4;
            local_numberOutputPins = 4;
            local_ReaderType = ReaderType.DwarfG2_MINI;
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
                // The mutex is keyed by the USB serial number.
                local_mutex = new Mutex(false, usbdev.SerialNumber, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }
                if (!local_mutex.WaitOne(100, false)) { throw new InvalidOperationException("Couldn't acquire port"); }

                // 115200 is handed to the USB interface as well. Only local_USBDevice is stored on
                // this path.
                local_devicehandle = new CommunicationInterfaces.USBInterface(usbdev, 115200);

                local_USBDevice = device;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("RFW\r");
                string readResult = local_devicehandle.read();

                // This uses the same upper-cased, two-space prefix test as the serial overload.
                if (!readResult.ToUpper().StartsWith("DWARFG2_MINI  "))
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                local_firmwareversion = readResult.Substring(16, 2) + '.' + readResult.Substring(18, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(16, 2)) + double.Parse(readResult.Substring(18, 2)) / 100.0;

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
                throw new InvalidOperationException("DwarfG2_MINI(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        //******************** Finalizers********************
        ~DwarfG2_MINI()
        {
            // Dispose(false) marks the call as coming from the finalizer.
            Dispose(false);
        }
    }
}
