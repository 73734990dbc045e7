/*
 * Opens a DeskID UHF reader over TCP/IP, a serial port or USB, with the same steps in each of the
 * three constructors. Each constructor records fixed model settings, checks its arguments and
 * claims a named system mutex keyed by the address, port name or USB serial number. It then opens
 * the link, asks for the identity line with REV, checks the model name and a minimum firmware
 * version, stores the RF standard and runs the shared start-up sequence. Any failure inside that
 * block sends a reset, closes the link and mutex, and rethrows wrapped in
 * InvalidOperationException.
 */
using System;
using System.Threading;
using System.Globalization;

namespace UHFdevices
{
    /// <summary>
    /// DeskID UHF Reader
    /// </summary>
    /// <example><code><include file="csharp_examples/DeskID_UHFReader.cs" /></code></example>
#pragma warning disable CS1591
    public class DeskID_UHF:UHFReader
    {
        /// <summary>
        /// Create a new DeskID UHF reader object using TCP/IP network connection
        /// </summary>
        /// <param name="ipAddress">IP address of the reader</param>
        /// <param name="tcpPort">TCP Port of the reader</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DeskID_UHFReader_Network.cs" /></code></example>
        public DeskID_UHF(string ipAddress, int tcpPort, string standard)
        {

            // Zero input and zero output pins are recorded for this model. These defaults come
            // before any check and match the Dwarf classes apart from pin counts and reader type.
            local_numberInputPins = 0;
            local_numberOutputPins = 0;
            local_ReaderType = ReaderType.DeskID_UHF;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;

            // Valid TCP ports are 1 to 65535. This check and the standard check run outside the
            // try, so their ArgumentOutOfRangeException reaches the caller unwrapped and no mutex
            // or connection is touched.
            if (tcpPort > 65535 || tcpPort < 1)
            {
                throw new System.ArgumentOutOfRangeException("tcpPort", "tcpPort has to be between 1 and 65535!");
            }

            // The test is on the upper-cased text, so "etsi" or "Fcc" are accepted. A null
            // standard throws NullReferenceException here, also outside the try.
            if ((standard.ToUpper() != "ETSI") && (standard.ToUpper() != "FCC"))
            {
                throw new System.ArgumentOutOfRangeException("standard", "standard has to be either ETSI or FCC!");
            }

            try
            {
                bool createdNew;
                // The mutex name is the IP address. A second object using the same address, in
                // this or another process, finds the name already open, gets createdNew false and
                // fails, whether or not anyone owns the mutex at that moment.
                local_mutex = new Mutex(false, ipAddress, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                // The name was just created unowned, so the 100 ms wait normally succeeds at once.
                // A false result means ownership was not obtained in that time.
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                }

                local_devicehandle = new CommunicationInterfaces.EthernetInterface(ipAddress, tcpPort);

                // The address and port are stored only after the interface constructor has
                // returned without throwing.
                local_IPAddress = ipAddress;
                local_TCPPort = tcpPort;

                // Commands here end with a carriage return, and the interface is given the same
                // terminator before the first read.
                local_devicehandle.setnewline("\r");

                // REV is the first command sent. Its reply serves both as the model check and as
                // the source of the firmware version.
                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                // The model name is padded with spaces to 15 characters, so a longer name that
                // merely starts with "DESKID_UHF" does not match. A reply shorter than 15
                // characters is padded for the message.
                if (readResult.StartsWith("DESKID_UHF     ") != true)
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // Characters 19–20 hold the major version and 21–22 the minor. For example "01"
                // and "07" give the text "01.07" and the number 1 + 7/100 = 1.07. A reply shorter
                // than 23 characters makes Substring throw, and non-digit pairs make double.Parse
                // throw; both end in the catch below.
                local_firmwareversion = readResult.Substring(19, 2) + '.' + readResult.Substring(21, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(19, 2)) + double.Parse(readResult.Substring(21, 2)) / 100.0;

                // The two-digit minor keeps the order correct: "01.10" becomes 1.10, above "01.09"
                // at 1.09. The minimum is printed with pattern 00.00 and InvariantCulture, so a
                // minimum of 2.5 would read 02.50 in any locale.
                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                // Only ETSI or FCC can reach this line, so finding ETS selects ETSI and anything
                // else selects FCC.
                local_RFStandard = (standard.ToUpper().Contains("ETS") == true) ? RFStandards.ETSI : RFStandards.FCC;

                // The start-up sequence runs last, after identity, firmware and standard are
                // settled. Any exception it throws goes through the same catch, so the device is
                // reset and the mutex closed.
                _StartupSequence();
            }
            catch (Exception egen)
            {
                // Cleanup order is a raw RST line, a 200 ms pause, RST through sendRequest, a 20
                // ms pause, then closing the link. One empty catch covers all of them, so an
                // exception at any step skips the rest, while the original exception still
                // propagates.
                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }
                // The mutex is closed on failure so the name is freed and a later attempt can
                // succeed. If it was never acquired, ReleaseMutex throws and Close still runs.
                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                // The original exception is kept as InnerException, and the message names this
                // overload.
                throw new InvalidOperationException("DeskID_UHF(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                // This also runs after success. It gives up ownership but leaves the handle open
                // in local_mutex, and that open handle keeps the name alive for the createdNew
                // check. On the failure path the mutex is already closed, so this call throws and
                // is ignored.
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        /// <summary>
        /// Create a new DeskID UHF reader object using serial port connection
        /// </summary>
        /// <param name="portName">the name of the serial port</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DeskID_UHFReader_COM.cs" /></code></example>
        public DeskID_UHF(string portName, string standard)
        {

            local_numberInputPins = 0;
            local_numberOutputPins = 0;
            local_ReaderType = ReaderType.DeskID_UHF;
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
                // Here the mutex name is the serial port name, so a second object for the same
                // port name fails the createdNew check.
                local_mutex = new Mutex(false, portName, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                }

                // The link always runs at 115200 baud, and _baudrate stores the same figure so the
                // recorded setting matches the opened port.
                local_devicehandle = new CommunicationInterfaces.SerialInterface(115200, portName);

                local_COMPort = portName;
                _baudrate = 115200;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                if (readResult.StartsWith("DESKID_UHF     ") != true)
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // The reply layout is the same as in the network constructor: major digits at
                // index 19 and minor digits at index 21.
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
                throw new InvalidOperationException("DeskID_UHF(string, string): Reader object could not be created", egen);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        /// <summary>
        /// Create a new DeskID UHF reader object using USB connection
        /// </summary>
        /// <param name="device">USBDevice object found using UHFReader.find()</param>
        /// <param name="standard">RF standard used (either "ETSI" or "FCC")</param>
        /// <example><code><include file="csharp_examples/DeskID_UHFReader_USB.cs" /></code></example>
        public DeskID_UHF(USBDevice device, string standard)
        {
            // The inner USB device is read before anything else. A null device therefore throws
            // NullReferenceException here, before the standard check and outside the try.
            CommunicationInterfaces.USBDevice usbdev = device._usbdev;

            local_numberInputPins = 0;
            local_numberOutputPins = 0;
            local_ReaderType = ReaderType.DeskID_UHF;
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
                // The lock is tied to the USB serial number rather than to a port or address.
                local_mutex = new Mutex(false, usbdev.SerialNumber, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }
                if (!local_mutex.WaitOne(100, false)) { throw new InvalidOperationException("Couldn't acquire port"); }

                // 115200 is passed to the USB interface as well. This path records only
                // local_USBDevice and leaves the address, TCP port and baud fields unset.
                local_devicehandle = new CommunicationInterfaces.USBInterface(usbdev, 115200);

                local_USBDevice = device;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                if (readResult.StartsWith("DESKID_UHF     ") != true)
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
                throw new InvalidOperationException("DeskID_UHF(USBDevice, string): Reader object could not be created", egen);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        //******************** Finalizers********************
#pragma warning restore CS1591
        ~DeskID_UHF()
        {
            // Passes false, the Dispose pattern flag for a call from the finalizer, where other
            // managed objects may already have been finalized.
            Dispose(false);
        }
    }
}
