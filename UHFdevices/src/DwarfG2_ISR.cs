/*
 * Creates an object for the ISR Dwarf G2 over TCP/IP, serial or USB. The three constructors share
 * one path: set model defaults with eight inputs and eight outputs, require the standard argument
 * to be ISR, claim a named mutex for the address, port name or USB serial number, and open the
 * link. Each then sends REV, accepts only a reply that starts with the DWARFG2_ISR name padded to
 * 15 characters, checks the firmware version, fixes the RF standard to ISR and runs the start-up
 * sequence. Errors along that path reset the device, close the link and mutex, and rethrow
 * wrapped.
 */
using System;
using System.Threading;
using System.Globalization;

namespace UHFdevices
{
    /// <summary>
    /// Dwarf-G2 ISR robust device
    /// </summary>
    /// <example><code><include file="csharp_examples/DwarfG2_ISRReader.cs" /></code></example>
#pragma warning disable CS1591
    public class DwarfG2_ISR : UHFReader
    {
        /// <summary>
        /// Create a new Dwarf G2 ISR reader object using TCP/IP network connection
        /// </summary>
        /// <param name="ipAddress">IP address of the reader</param>
        /// <param name="tcpPort">TCP Port of the reader</param>
        /// <param name="standard">RF standard used (has to be "ISR")</param>
        /// <example><code><include file="csharp_examples/DwarfG2_ISRReader_Network.cs" /></code></example>
        public DwarfG2_ISR(string ipAddress, int tcpPort, string standard)
        {
            // The pin counts and defaults match the DwarfG2 class; only the reader type differs.
            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2_ISR;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;

            // Ports outside 1–65535 throw ArgumentOutOfRangeException before the try, so nothing
            // is opened.
            if (tcpPort > 65535 || tcpPort < 1)
            {
                throw new System.ArgumentOutOfRangeException("tcpPort", "tcpPort has to be between 1 and 65535!");
            }

            // The only accepted value is ISR, in any letter case. It is checked before the try, so
            // any other text throws ArgumentOutOfRangeException unwrapped.
            if ((standard.ToUpper() != "ISR"))
            {
                throw new System.ArgumentOutOfRangeException("standard","standard has to be ISR!");
            }
            try
            {
                bool createdNew;
                // Naming the mutex after the address makes a second object for the same address
                // fail the createdNew test.
                local_mutex = new Mutex(false, ipAddress, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                // The wait lasts at most 100 ms. Ownership lasts until the finally block releases
                // it.
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                };

                local_devicehandle = new CommunicationInterfaces.EthernetInterface(ipAddress, tcpPort);

                local_IPAddress = ipAddress;
                local_TCPPort = tcpPort;

                local_devicehandle.setnewline("\r");

                // The REV reply supplies both the model name and the version digits.
                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                // The 15-character padded prefix means a reply whose name only begins with
                // DWARFG2_ISR and continues with other characters is rejected.
                if (readResult.StartsWith("DWARFG2_ISR    ") != true)
                {
                    // The reply is padded to at least 15 characters before cutting, so short
                    // replies still produce a message.
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // The two-digit fields at index 19 and 21 become text and a number. For example
                // "03" and "00" give "03.00" and 3.0. A reply of fewer than 23 characters throws
                // inside the try.
                local_firmwareversion = readResult.Substring(19, 2) + '.' + readResult.Substring(21, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(19, 2)) + double.Parse(readResult.Substring(21, 2)) / 100.0;

                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    // The minimum is formatted as 00.00 with InvariantCulture, so the decimal
                    // point is the same on every locale.
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                // The standard argument is not read again, and this class always stores ISR.
                local_RFStandard = RFStandards.ISR;

                // Start-up comes after every check, so it only runs on a device that passed them.
                _StartupSequence();
            }
            catch (Exception egen)
            {
                // The reset is sent as a raw line, then after 200 ms through sendRequest, then
                // after 20 ms the link is closed. The shared empty catch means one failing step
                // stops the remaining ones.
                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }
                // Closing releases the name, also after a release without ownership throws.
                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                throw new InvalidOperationException("DwarfG2_ISR(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                // On success this returns ownership while the open handle keeps the name reserved.
                // On failure the mutex is already closed, and the exception from this call is
                // ignored.
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        /// <summary>
        /// Create a new Dwarf G2 reader object using serial port connection
        /// </summary>
        /// <param name="portName">the name of the serial port</param>
        /// <param name="standard">RF standard used (has to be "ISR")</param>
        /// <example><code><include file="csharp_examples/DwarfG2_ISRReader_COM.cs" /></code></example>
        public DwarfG2_ISR(string portName, string standard)
        {
            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2_ISR;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;
            
            // The serial overload checks only the standard, because there is no numeric port.
            if ((standard.ToUpper() != "ISR"))
            {
                throw new System.ArgumentOutOfRangeException("standard", "standard has to be ISR!");
            }
            try
            {
                bool createdNew;
                // The port name becomes the mutex name.
                local_mutex = new Mutex(false, portName, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }

                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("Couldn't acquire port");
                }

                // 115200 baud is used here, and the same value is stored in _baudrate.
                local_devicehandle = new CommunicationInterfaces.SerialInterface(115200,portName);

                local_COMPort = portName;
                _baudrate = 115200;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();
                
                if (readResult.StartsWith("DWARFG2_ISR    ") != true)
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                // The same digit positions as the network overload are used.
                local_firmwareversion = readResult.Substring(19, 2) + '.' + readResult.Substring(21, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(19, 2)) + double.Parse(readResult.Substring(21, 2)) / 100.0;

                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                local_RFStandard = RFStandards.ISR;

                _StartupSequence();
            }
            catch (Exception egen)
            {
                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }
                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                throw new InvalidOperationException("DwarfG2_ISR(string, int, string): Reader object could not be created", egen);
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
        /// <param name="standard">RF standard used (has to be "ISR")</param>
        /// <example><code><include file="csharp_examples/DwarfG2_ISRReader_USB.cs" /></code></example>
        public DwarfG2_ISR(USBDevice device, string standard)
        {
            // A null device throws NullReferenceException on this line, outside the try and before
            // any check.
            CommunicationInterfaces.USBDevice usbdev = device._usbdev;

            local_numberInputPins = 8;
            local_numberOutputPins = 8;
            local_ReaderType = ReaderType.DwarfG2_ISR;
            local_RF_Flag = false;
            local_antennaSelected = 1;
            local_CNT = 32;

            
            if (standard.ToUpper() != "ISR")
            {
                throw new System.ArgumentOutOfRangeException("standard", "standard has to be ISR!");
            }

            try
            {
                bool createdNew;
                // The USB serial number names the mutex.
                local_mutex = new Mutex(false, usbdev.SerialNumber, out createdNew);
                if (!createdNew) { throw new InvalidOperationException("Reader is already being used by other software"); }
                if (!local_mutex.WaitOne(100, false)) { throw new InvalidOperationException("Couldn't acquire port"); }

                // Only local_USBDevice is recorded on this path. The network and serial fields
                // stay unset.
                local_devicehandle = new CommunicationInterfaces.USBInterface(usbdev, 115200);

                local_USBDevice = device;

                local_devicehandle.setnewline("\r");

                local_devicehandle.send("REV\r");
                string readResult = local_devicehandle.read();

                if (readResult.StartsWith("DWARFG2_ISR    ") != true)
                {
                    throw new InvalidOperationException("Wrong reader type detected: " + readResult.PadRight(15).Substring(0, 15));
                }

                local_firmwareversion = readResult.Substring(19, 2) + '.' + readResult.Substring(21, 2);
                local_firmwareversion_d = double.Parse(readResult.Substring(19, 2)) + double.Parse(readResult.Substring(21, 2)) / 100.0;

                if (local_firmwareversion_d < _minFirmwareVersion)
                {
                    throw new InvalidOperationException("Firmware on device is old - please update to minimum version " + _minFirmwareVersion.ToString("00.00", CultureInfo.InvariantCulture));
                }

                local_RFStandard = RFStandards.ISR;

                _StartupSequence();
            }
            catch (Exception egen)
            {

                try { local_devicehandle.send("RST\r"); Thread.Sleep(200); local_devicehandle.sendRequest("RST"); Thread.Sleep(20); local_devicehandle.CloseConnection(); } catch { }

                try { local_mutex.ReleaseMutex(); } catch { }
                try { local_mutex.Close(); } catch { }
                throw new InvalidOperationException("DwarfG2_ISR(string, int, string): Reader object could not be created", egen);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); } catch { }
            }
        }

        //******************** Finalizers********************
        ~DwarfG2_ISR()
        {
            // The finalizer calls Dispose with false, meaning it runs from finalization rather
            // than from an explicit dispose.
            Dispose(false);
        }
    }
}
