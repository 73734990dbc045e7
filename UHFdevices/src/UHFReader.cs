/*
 * Drives a UHF RFID reader that speaks a line-based text protocol through an
 * ICommunicationInterface. Each public operation checks its arguments, takes local_mutex with a
 * short timeout, sends one command with sendRequest, reads the reply with readAnswer, and then
 * either checks it or parses it line by line. Configuration calls expect a single OK! line. Tag
 * operations walk a multi-line reply whose layout depends on the _tagReporting and _RSSI flags.
 * Each tag operation comes as a blocking call that returns a list, a one-shot call that fills a
 * queue and raises events, or a continuous call that copies its arguments into shared fields and
 * starts a worker thread, which runs until _continue is cleared and the reader answers BRA.
 * local_devicehandle and local_mutex must be assigned before _StartupSequence or any other call;
 * Close or Dispose resets the reader and closes the connection.
 */
using CommunicationInterfaces;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace UHFdevices
{
    /// <summary>
    /// Abstract class representing a reader of a UHF standard. All concrete types of readers will have to subtype from it.
    /// Typically, every company will create its own subclass, since every company has its own preferences (serial port, direct port, simple port) 
    /// configured in the firmware as standard setting for all their devices.
    /// </summary>
    public class UHFReader : IDisposable, IUHFReader
    {
        //
        // direct mode variables
        //

        internal Answer _directAnswer = null;

        //
        // public variables & functions
        //

        // -- constructors

        public UHFReader() { }

        // -- events

        public event EventHandler TagBlockLockStateChangedEvent;
        /// <summary>
        /// Together with the declaration above, these belong to the four-argument
        /// SetTagBlockLockState and _AsyncLCKMethod. The changed event fires once per OK! line in a
        /// lock reply, and the completed event fires when the operation ends. In continuous mode
        /// both are raised on the background worker thread rather than the caller's thread.
        /// </summary>
        public event EventHandler TagBlockLockStateChangeCompletedEvent;
        /// <summary>
        /// Raised by EPCRead(bool, bool) and _AsyncINVMethod right after a tag has been put into
        /// _ReadTagQueue, so a handler can call FetchNextTagRead at once. The list-returning
        /// EPCRead(bool) raises no events at all.
        /// </summary>
        public event EventHandler EPCReadEvent;
        /// <summary>
        /// Raised for every IVF line found in an inventory reply, so it fires once per such line,
        /// not once per tag.
        /// </summary>
        public event EventHandler EPCReadInventoryCompletedEvent;
        /// <summary>
        /// Raised from the finally block when an inventory run ends. When a synchronous run fails,
        /// the catch raises it before rethrowing and finally raises it again, so handlers can
        /// receive it twice for one failed call.
        /// </summary>
        public event EventHandler EPCReadCompletedEvent;
        /// <summary>
        /// Raised by ReadDataFromTag(string, int, int, bool, bool) and _AsyncRDTMethod after each
        /// parsed tag is queued. They use _ReadTagQueue, the same queue the inventory fills, so the
        /// two kinds of result can interleave there.
        /// </summary>
        public event EventHandler DataReadEvent;
        /// <summary>
        /// Raised for each IVF line in a data-read reply, by both the synchronous queue-filling
        /// read and its worker.
        /// </summary>
        public event EventHandler DataReadInventoryCompletedEvent;
        /// <summary>
        /// Raised when a queue-filling data read finishes. As with the other completion events, a
        /// rethrown synchronous error raises it in the catch and again in finally.
        /// </summary>
        public event EventHandler ReadDataCompletedEvent;
        /// <summary>
        /// Raised once per OK! line of a write reply. The tag is only enqueued in _WrittenTagQueue
        /// while tag reporting is on, so with reporting off handlers get the event with nothing to
        /// fetch.
        /// </summary>
        public event EventHandler DataWrittenEvent;
        /// <summary>
        /// Raised when WriteDataOnTag(string, string, int, bool, bool) or _AsyncWDTMethod ends,
        /// including when the worker gives up because the port was busy.
        /// </summary>
        public event EventHandler WriteDataCompletedEvent;
        /// <summary>
        /// Raised once per OK! line of a kill reply. A tag reaches _KilledTagQueue only when tag
        /// reporting is on.
        /// </summary>
        public event EventHandler TagKilledEvent;
        /// <summary>
        /// Raised when either queue-filling KillTag overload or _AsyncKILMethod ends.
        /// </summary>
        public event EventHandler KillTagCompletedEvent;
        /// <summary>
        /// Used only by the background workers, which never throw to a caller. A busy port, reader
        /// error codes, a lost interface and any other exception are all passed on here as a text
        /// message.
        /// </summary>
        public event AsyncExceptionEventHandler AsynchronousExceptionEvent;

        // -- passwords

        public void SaveAccessPasswordOnReader(string accessPassword, int slot)
        {
            // Saves an access password on the reader in one of eight slots with "SET APS
            // <password> <slot>", e.g. ("0A1B2C3D", 5) becomes "SET APS 0A1B2C3D 5". Slot and
            // password are both checked before the lock is requested, so bad arguments fail even
            // when the reader is busy.
            if (slot < 0 || slot > 7)
            {
                throw new ArgumentOutOfRangeException("slot", "SaveAccessPasswordToReader(string, int): slot has to be between 0 and 7!");
            }
            // Checked before Length is read, so a null password gives ArgumentNullException rather
            // than NullReferenceException.
            if (accessPassword == null)
            {
                throw new ArgumentNullException("accessPassword", "SaveAccessPasswordToReader(string, int): accessPassword passed was null");
            }
            if (accessPassword.Length == 8)
            {
                try
                {
                    // The parsed number is thrown away; the parse only rejects non-hex characters.
                    // NumberStyles.HexNumber also allows leading and trailing white space, so an
                    // eight-character string with a space at either end, such as " ABCDEF1",
                    // passes both tests.
                    UInt32.Parse(accessPassword, System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    throw new ArgumentOutOfRangeException("accessPassword", "SaveAccessPasswordToReader(string, int): accessPassword has to be 8 hex digits");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("accessPassword", "SaveAccessPasswordToReader(string, int): accessPassword has to be 8 hex digits");
            }
            // Every access to the reader goes through local_mutex. With a 100 ms timeout, a call
            // made while another operation or a continuous worker holds the port fails fast with
            // "Reader is busy" instead of queueing behind it.
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SaveAccessPasswordToReader(string, int): Reader is busy");
            }
            try
            {
                // send SET APS request
                local_devicehandle.sendRequest("SET APS " + accessPassword + " " + slot);
                // read response (we ignore the "IVF" or "NIV" strings used up to firmware v2.03 that just report that inventory cache was invalidated)
                Answer ans = local_devicehandle.readAnswer();
                // Only the last line of the first reply is tested for IVF. If it matches, that
                // reply is discarded and the next one read here is the reply the single-OK! rule
                // below is applied to.
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                // check that response is only one line (OK if header, anything else if CRC contained in request mismatched)
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    // This is thrown inside the try, so the catch (Exception) below catches and
                    // wraps it. Callers therefore see the "communication error"
                    // InvalidOperationException, with this message as its InnerException.
                    throw new InvalidOperationException("Couldn't save access password to EEPROM!");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                // The mutex was taken once, so after this release the second ReleaseMutex in
                // finally throws and is swallowed by its empty catch. The ObjectDisposedException
                // path closes the mutex instead, and every later WaitOne on it then throws
                // ObjectDisposedException.
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SaveAccessPasswordToReader(string, int): Reader / computer communication error", e);
            }
            finally
            {
                // Runs on every exit. After a normal exit this is the only release; after an error
                // it repeats the catch's release and fails without effect.
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }


        /// <summary>
        /// Load counterpart of the save above: sends "SET APL &lt;slot&gt;" with a slot from 0 to 7
        /// and no password text. It follows the same lock, IVF skip and single-OK! pattern.
        /// </summary>
        public void LoadAccessPassword(int slot)
        {
            if (slot < 0 || slot > 7)
            {
                throw new ArgumentOutOfRangeException("slot", "LoadAccessPassword(int): slot has to be between 0 and 7!");
            }
            // The slot is checked before the lock is taken, so an out-of-range slot fails with
            // ArgumentOutOfRangeException even while a worker holds the port.
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("LoadAccessPassword(int): Reader is busy");
            }
            try
            {
                // send SET APL request
                local_devicehandle.sendRequest("SET APL " + slot);
                // read response (we ignore the "IVF" or "NIV" strings used up to firmware v2.03 that just report that inventory cache was invalidated)
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                // check that response is only one line (OK if header, anything else if CRC contained in request mismatched)
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    // Any reply other than exactly one line starting with OK! ends here and is
                    // then wrapped by the catch (Exception) below.
                    throw new InvalidOperationException("Couldn't load access password from EEPROM!");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("LoadAccessPassword(int): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        /// <summary>
        /// Kill-password twin of SaveAccessPasswordOnReader, with the same slot range 0–7 and the
        /// same eight-hex-digit rule. It sends "SET KPS &lt;password&gt; &lt;slot&gt;", e.g.
        /// ("89ABCDEF", 3) becomes "SET KPS 89ABCDEF 3".
        /// </summary>
        public void SaveKillPasswordOnReader(string killPassword, int slot)
        {
            if (slot < 0 || slot > 7)
            {
                throw new ArgumentOutOfRangeException("slot", "SaveKillPasswordToReader(string, int): slot has to be between 0 and 7!");
            }
            if (killPassword == null)
            {
                throw new ArgumentNullException("killPassword", "SaveKillPasswordToReader(string, int): killPassword passed was null");
            }
            // Any length other than 8 is rejected by the else branch below; an eight-character
            // string still has to parse as hex.
            if (killPassword.Length == 8)
            {
                try
                {
                    UInt32.Parse(killPassword, System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    throw new ArgumentOutOfRangeException("killPassword", "SaveKillPasswordToReader(string, int): killPassword has to be 8 hex digits");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("killPassword", "SaveKillPasswordToReader(string, int): killPassword has to be 8 hex digits");
            }
            // The lock is only requested after both argument checks have passed.
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SaveKillPasswordToReader(string, int): Reader is busy");
            }
            try
            {
                // send SET KPS request
                local_devicehandle.sendRequest("SET KPS " + killPassword + " " + slot);
                // read response (we ignore the "IVF" or "NIV" strings used up to firmware v2.03 that just report that inventory cache was invalidated)
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                // check that response is only one line (OK if header, anything else if CRC contained in request mismatched)
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Couldn't save kill password to EEPROM!");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SaveKillPasswordToReader(string, int): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }



        /// <summary>
        /// Sends "SET KPL &lt;slot&gt;" for a slot from 0 to 7, the load counterpart of SET KPS. It
        /// carries no password text, so only the slot is validated.
        /// </summary>
        public void LoadKillPassword(int slot)
        {
            if (slot < 0 || slot > 7)
            {
                throw new ArgumentOutOfRangeException("slot", "LoadKillPassword(int): slot has to be between 0 and 7!");
            }
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("LoadKillPassword(int): Reader is busy");
            }
            try
            {
                // send SET KPL request
                local_devicehandle.sendRequest("SET KPL " + slot);
                // read response (we ignore the "IVF" or "NIV" strings used up to firmware v2.03 that just report that inventory cache was invalidated)
                Answer ans = local_devicehandle.readAnswer();
                // As in the other configuration calls, a reply ending in IVF is replaced by the
                // next reply before the OK! check.
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                // check that response is only one line (OK if header, anything else if CRC contained in request mismatched)
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Couldn't load kill password from EEPROM!");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("LoadKillPassword(int): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }


        /// <summary>
        /// Returns the upper bound that _StartupSequence reads back after "CFG PWR MAX 0". Until
        /// that runs it is the field default of 17, and RFPower(int) clamps requests to it.
        /// </summary>
        public int GetMaxRFPower()
        {
            return local_MaxPower;
        }


        /// <summary>
        /// Returns the lower bound read back after "CFG PWR MIN 0", default 0. RFPower(int) raises
        /// smaller requests to this value.
        /// </summary>
        public int GetMinRFPower()
        {
            return local_MinPower;
        }

        /// <summary>
        /// Null until _StartupSequence runs. It stays null there too when the first character of
        /// the RSN reply is not a digit. It becomes "Unknown" only when the reply could not be read
        /// or had other than one line.
        /// </summary>
        public String GetSerialnumber()
        {
            return local_serialNumber;
        }

        /// <summary>
        /// Returns the text version held in local_firmwareversion. _StartupSequence does not assign
        /// it; AntennaSelected(int) decides by the numeric local_firmwareversion_d instead.
        /// </summary>
        public String GetFirmwareversion()
        {
            return local_firmwareversion;
        }

        /// <summary>
        /// _StartupSequence builds this from the RHR reply as its first two and next two characters
        /// joined by a dot, e.g. "0102" gives "01.02". It is "Unknown" when that reply fails or
        /// does not start with a digit.
        /// </summary>
        public String GetHardwareversion()
        {
            return local_hardwareversion;
        }



        /// <summary>
        /// Switches per-tag EPC reporting with "SET EPC ON" or "SET EPC OFF". Only after the reader
        /// confirms does it update _tagReporting, which every tag parser uses to know whether an
        /// EPC line follows each OK!, tag or error line.
        /// </summary>
        public void SetTagReporting(bool on)
        {
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SetTagReporting(bool): Reader is busy");
            }
            try
            {
                // The flag value picks the keyword, so true sends "SET EPC ON" and false sends
                // "SET EPC OFF".
                local_devicehandle.sendRequest("SET EPC " + (on ? "ON" : "OFF"));
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Couldn't turn on EPC reporting!");
                }
                // Set inside the try after the check, so the flag only changes on a one-line OK!
                // reply. Otherwise the parsers keep their old line layout.
                _tagReporting = on;
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SetTagReporting(bool): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        /// <summary>
        /// Stores count in local_CNT before the lock is requested, so the new value applies even if
        /// the reader is busy or rejects SQV. Every tag command adds SSL whenever local_CNT is
        /// exactly 1.
        /// </summary>
        public void SetExpectedTagCount(int count)
        {
            local_CNT = count;
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SetExpectedTagCount(int): Reader is busy");
            }
            try
            {
                // The Q value is the truncated base-2 logarithm plus one: count 32 gives 5 + 1,
                // sent as "SQV 6"; count 24 gives (int)4.58 + 1 = 5; count 1 gives 1.
                // _StartupSequence rounds instead of truncating, so count 24 there yields 6.
                local_devicehandle.sendRequest("SQV " + ((int)(Math.Log(local_CNT, 2)) + 1).ToString());
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Setting expected tag count on reader failed");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SetExpectedTagCount(int): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        /// <summary>
        /// Sets the access password the reader uses for tag commands with "SET ACP &lt;value&gt;".
        /// The value is either eight hex digits or OFF in any letter case, and _APS records whether
        /// a password is now active.
        /// </summary>
        public void SetAccessPasswordToUse(string password)
        {
            if (password == null)
            {
                throw new ArgumentNullException("password", "SetAccessPasswordToUse(string): password passed was null");
            }
            // An eight-character value must be hex; any other length is accepted only if it equals
            // OFF when upper-cased.
            if (password.Length == 8)
            {
                try
                {
                    UInt32.Parse(password, System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    throw new ArgumentOutOfRangeException("password", "SetAccessPasswordToUse(string): password has to be 8 hex digits");
                }
            }
            else if (password.ToUpper() != "OFF")
            {
                throw new ArgumentOutOfRangeException("password", "SetAccessPasswordToUse(string): password has to be 8 hex digits or \"OFF\"");
            }
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SetAccessPasswordToUse(string): Reader is busy");
            }
            try
            {
                // The password string is sent exactly as passed, so "off" goes out in lower case
                // even though it was accepted as OFF.
                local_devicehandle.sendRequest("SET ACP " + password);
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Setting access password on reader failed");
                }
                // _APS is only updated after a single OK! line. A rejected request leaves the
                // previous state recorded.
                if (password.ToUpper() == "OFF")
                {
                    _APS = false;
                }
                else
                {
                    _APS = true;
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SetAccessPasswordToUse(string): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }


        /// <summary>
        /// Sends "SET KLP &lt;password&gt;" with eight hex digits; unlike the access password,
        /// there is no OFF form. KillTag(string, bool, bool) calls this itself and takes and
        /// releases the lock here before taking it again for KIL.
        /// </summary>
        public void SetKillPasswordToUse(string killPassword)
        {
            if (killPassword == null)
            {
                throw new ArgumentNullException("killPassword", "SetKillPasswordToUse(string): killPassword passed was null");
            }
            // The same eight-character hex test as the save methods, so NumberStyles.HexNumber's
            // tolerance of surrounding spaces applies here too.
            if (killPassword.Length == 8)
            {
                try
                {
                    UInt32.Parse(killPassword, System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    throw new ArgumentOutOfRangeException("killPassword", "SetKillPasswordToUse(string): killPassword has to be 8 hex digits");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("killPassword", "SetKillPasswordToUse(string): killPassword has to be 8 hex digits");
            }
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SetKillPasswordToUse(string): Reader is busy");
            }
            try
            {
                local_devicehandle.sendRequest("SET KLP " + killPassword);
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Setting kill password on reader failed");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SetKillPasswordToUse(string): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        /// <summary>
        /// Sends "SET TRS ON" or "SET TRS OFF" and sets _RSSI to the requested value on success.
        /// Every tag parser skips one RSSI line per tag while _RSSI is true.
        /// </summary>
        public void ActivateRSSIMeasurement(bool on)
        {
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("ActivateRSSIMeasurement(bool): Reader is busy");
            }
            try
            {
                local_devicehandle.sendRequest("SET TRS " + (on ? "ON" : "OFF"));
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    // Another rejection leaves _RSSI as it was. A reply starting with NOS forces
                    // it to false, so the parsers stop expecting an RSSI line the reader does not
                    // send. Both cases end in the wrapped communication error.
                    if (ans.answerstrings[0].StartsWith("NOS"))
                    {
                        _RSSI = false;
                        throw new InvalidOperationException("This reader does not support RSSI reporting");
                    }
                    else
                    {
                        throw new InvalidOperationException("Activating RSSI measurement failed");
                    }
                }
                _RSSI = on;
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("ActivateRSSIMeasurement(bool): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        /// <summary>
        /// Sends "SET MSK" with the mask type and, unless the type is OFF, the mask string and a
        /// positive offset. _MSK and _MASK are set before sending, so they show the requested mask
        /// even if the reader rejects it.
        /// </summary>
        public void SetMask(SelectionMask mask)
        {
            if (mask == null)
            {
                throw new ArgumentNullException("mask", "SetMask(SelectionMask): mask passed was null");
            }
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SetMask(SelectionMask): Reader is busy");
            }
            try
            {
                // Exact, case-sensitive comparison, so only the literal type "OFF" counts as no
                // masking.
                _MSK = (mask.masktype != "OFF");
                _MASK = mask.maskstring;

                // Example: type T, mask "ABCD", offset 2 sends "SET MSK T ABCD 2 "; with offset 0
                // it sends "SET MSK T ABCD "; type OFF sends "SET MSK OFF ". The trailing space is
                // always present.
                local_devicehandle.sendRequest("SET MSK " + mask.masktype + " "
                    + (_MSK ? _MASK + " " + (mask.offset > 0 ? mask.offset.ToString() + " " : "") : ""));
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Setting up masking failed");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SetMask(SelectionMask): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }


        /// <summary>
        /// Returns the stored device object; IsUSBBased tests this same field for null.
        /// </summary>
        public USBDevice GetUSBDevice()
        {
            return local_USBDevice;
        }

        public string GetCOMPort()
        {
            return local_COMPort;
        }

        public string GetIPAddress()
        {
            return local_IPAddress;
        }

        public int GetTCPPort()
        {
            return local_TCPPort;
        }

        public int GetBaudRate()
        {
            return this._baudrate;
        }

        public ReaderType GetReaderType()
        {
            return local_ReaderType;
        }

        /// <summary>
        /// Any address string longer than two characters counts as IP-based; the default "" gives
        /// false. The three Is...Based checks test separate fields, so more than one can be true.
        /// </summary>
        public bool IsIPBased()
        {
            return local_IPAddress.Length > 2;
        }

        public bool IsUSBBased()
        {
            return local_USBDevice != null;
        }

        /// <summary>
        /// Applies the same longer-than-two-characters rule to local_COMPort.
        /// </summary>
        public bool IsSerialBased()
        {
            return local_COMPort.Length > 2;
        }

        public int GetNumberInputPins()
        {
            return local_numberInputPins;
        }

        public int GetNumberOutputPins()
        {
            return local_numberOutputPins;
        }

        /// <summary>
        /// Returns the cached flag from the last successful RFFieldEnabled(bool) call, or the field
        /// default false. The reader is not queried.
        /// </summary>
        public bool RFFieldEnabled()
        {
            return local_RF_Flag;
        }

        /// <summary>
        /// Sends "SRI SPM" with the inverse of on: enabling the field sends OFF and disabling sends
        /// ON. A reply starting with NOS also counts as success and still updates local_RF_Flag.
        /// </summary>
        public bool RFFieldEnabled(bool on)
        {
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("RFFieldEnabled(bool): Reader is busy");
            }
            try
            {
                local_devicehandle.sendRequest("SRI SPM " + (on ? "OFF" : "ON"));
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                // Besides OK!, a single NOS line is accepted here.
                if (ans.answerstrings.Count != 1
                    || (!ans.answerstrings[0].StartsWith("OK!")
                        && !ans.answerstrings[0].StartsWith("NOS")))
                {
                    throw new InvalidOperationException("Setting RF power enabled mode failed");
                }
                local_RF_Flag = on;
                return local_RF_Flag;
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                // By the time of the NOS check the catch has already released the mutex. Returning
                // from here still runs finally, whose second release fails silently.
                local_mutex.ReleaseMutex();
                // An exception whose message begins with this parser-error text ending in NOS is
                // also treated as success. The flag is updated and returned instead of the error
                // being wrapped.
                if (e.Message.StartsWith("Parser error detected - if using direct mode please check string sent, otherwise contact support. Error message: NOS"))
                {
                    local_RF_Flag = on;
                    return local_RF_Flag;
                }
                throw new InvalidOperationException("RFFieldEnabled(bool): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        public int RFPower()
        {
            return local_PowerSet;
        }

        /// <summary>
        /// Clamps the request to the limits read at startup before sending, e.g. with min 0 and max
        /// 17, a request of 20 becomes "CFG PWR 17 0" and -3 becomes "CFG PWR 0 0". The clamped
        /// value is returned.
        /// </summary>
        public int RFPower(int powerSetting)
        {
            if (powerSetting < local_MinPower)
            {
                powerSetting = local_MinPower;
            }
            if (powerSetting > local_MaxPower)
            {
                powerSetting = local_MaxPower;
            }
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("RFPower(int): Reader is busy");
            }
            try
            {
                local_devicehandle.sendRequest("CFG PWR " + powerSetting + " 0");
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Setting RF power failed");
                }
                // The cached power only changes after the reader confirms with one OK! line.
                local_PowerSet = powerSetting;
                return local_PowerSet;
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("RFPower(int): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }



        /// <summary>
        /// Probes the lock without waiting and, if it gets it, hands it back at once. A Mutex can
        /// be re-entered by the thread that owns it, so on a thread already holding the lock this
        /// returns false; from any other thread, a running continuous worker makes it return true.
        /// </summary>
        public bool IsBusy()
        {
            if (local_mutex.WaitOne(0, false))
            {
                local_mutex.ReleaseMutex();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the 1-based antenna number last set by AntennaSelected(int), default 1, without
        /// asking the reader.
        /// </summary>
        public int AntennaSelected()
        {
            return local_antennaSelected;
        }

        /// <summary>
        /// Selects antenna 1 to 2^outputPins, which is 1 to 256 with the default eight output pins.
        /// Asking for the antenna already recorded returns at once without contacting the reader.
        /// </summary>
        public int AntennaSelected(int setting)
        {
            if (setting < 1 || setting > Math.Pow(2, local_numberOutputPins))
            {
                throw new ArgumentOutOfRangeException("setting", "AntennaSelected(int): setting should be between 1 and " + ((int)(Math.Pow(2, local_numberOutputPins))));
            }
            if (setting == local_antennaSelected)
            {
                return local_antennaSelected;
            }
            // out_32 carries the antenna index that the pin branch splits into bits, one bit per
            // output pin.
            int out_32 = setting;
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("AntennaSelected(int): Reader is busy");
            }
            try
            {
                // If the numeric firmware version is above 2.12, the reader gets "SAP" with a
                // zero-based index, e.g. antenna 3 becomes "SAP 2". Otherwise, including when the
                // version is still the default 0, the index is written as output pin levels.
                if (local_firmwareversion_d > 2.12)
                {
                    local_devicehandle.sendRequest("SAP " + (setting - 1));
                    Answer ans = local_devicehandle.readAnswer();
                    if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                    {
                        ans = local_devicehandle.readAnswer();
                    }
                    if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                    {
                        throw new InvalidOperationException("Setting antenna failed");
                    }
                    // Everything all right -finish
                    local_antennaSelected = setting;
                }
                else
                {
                    // Prepare for binary; last antenna corresponds to zero (for firmware compliance), so set to 0
                    out_32 -= 1;
                    // AO0=2^0
                    local_devicehandle.sendRequest(((out_32 % (2)) > 0) ? "WOP 00 HI" : "WOP 00 LOW");
                    // Each WOP reply is checked on its own, and only this first one gets the IVF
                    // skip. Example: antenna 6 gives index 5 = binary 0101, so pins 00, 01, 02 and
                    // 03 are set HI, LOW, HI and LOW. Only the four lowest bits are written.
                    Answer ans = local_devicehandle.readAnswer();
                    if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                    {
                        ans = local_devicehandle.readAnswer();
                    }
                    if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                    {
                        throw new InvalidOperationException("Setting antenna failed");
                    }
                    out_32 /= 2;      // Slight change to the reader s/w to work with all readers
                                      // send command to configure antennas False (low) or true (high)  AO1=2^1
                    local_devicehandle.sendRequest(((out_32 % (2)) > 0) ? "WOP 01 HI" : "WOP 01 LOW");
                    ans = local_devicehandle.readAnswer();
                    if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                    {
                        throw new InvalidOperationException("Setting antenna failed");
                    }
                    out_32 /= 2;   // Slight change to the reader s/w to work with all readers
                                   // send command to configure antennas False (low) or true (high)   AO2=2^2
                    local_devicehandle.sendRequest(((out_32 % (2)) > 0) ? "WOP 02 HI" : "WOP 02 LOW");
                    ans = local_devicehandle.readAnswer();
                    if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                    {
                        throw new InvalidOperationException("Setting antenna failed");
                    }
                    out_32 /= 2;  // Slight change to the reader s/w to work with all readers
                                  // send command to configure antenna 3 False (low) or true (high)  AO3=2^3
                    local_devicehandle.sendRequest(((out_32 % (2)) > 0) ? "WOP 03 HI" : "WOP 03 LOW");
                    ans = local_devicehandle.readAnswer();
                    if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                    {
                        throw new InvalidOperationException("Setting antenna failed");
                    }
                    // local_antennaSelected only changes after all four pin writes have been
                    // confirmed.
                    out_32 /= 2;  // Slight change to the reader s/w to work with all readers
                                  // Everything all right -finish
                    local_antennaSelected = setting;
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                // Unlike the other methods, this wraps every failure, argument-free, under "an
                // error has occurred".
                throw new InvalidOperationException("AntennaSelected(int): an error has occurred", e);
            }
            finally
            {
                try
                {
                    local_mutex.ReleaseMutex();
                }
                catch { }
            }

            // Reached only on success, since every failure path above throws.
            return local_antennaSelected;
        }

        /// <summary>
        /// pinNo is 1-based and goes to the reader zero-based as two decimal digits, e.g. pin 3 set
        /// high sends "WOP 02 HI". With no output pins, every pinNo is out of range and the message
        /// says so.
        /// </summary>
        public void SetOutputPinHigh(int pinNo, bool isHigh)
        {
            if (pinNo < 1 || pinNo > local_numberOutputPins)
            {
                throw new ArgumentOutOfRangeException("pinNo",
                    local_numberOutputPins > 0 ? "SetOutputPinHigh(int,bool): pinNo should be between 1 and " + local_numberOutputPins : "SetOutputPinHigh(int,bool): reader has no output pins to set!");
            }
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("SetOutputPinHigh(int, bool): Reader is busy");
            }
            try
            {
                // The "d2" format pads to two digits, so pin 11 becomes "WOP 10".
                local_devicehandle.sendRequest("WOP " + (pinNo - 1).ToString("d2") + (isHigh ? " HI" : " LOW"));
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Setting output pin failed");
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("SetOutputPinHigh(int, bool): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }



        /// <summary>
        /// Reads one input pin with "RIP &lt;nn&gt;", using the same 1-based to zero-based
        /// two-digit mapping. The result comes from a reply of exactly one line starting with HI or
        /// LOW.
        /// </summary>
        public bool GetInputPinIsHigh(int pinNo)
        {
            if (pinNo < 1 || pinNo > local_numberInputPins)
            {
                throw new ArgumentOutOfRangeException("pinNo", local_numberInputPins > 0 ? "GetInputPinIsHigh(int): pinNo should be between 1 and " + local_numberInputPins : "GetInputPinIsHigh(int): reader has no input pins");
            }
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("GetInputPinIsHigh(int): Reader is busy");
            }
            try
            {
                local_devicehandle.sendRequest("RIP " + (pinNo - 1).ToString("d2"));
                Answer ans = local_devicehandle.readAnswer();
                if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("IVF"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                // Any other text, or any other line count, throws here and reaches the caller
                // wrapped as a communication error, with the reader's text in the inner message.
                if (ans.answerstrings.Count == 1)
                {
                    if (ans.answerstrings[0].StartsWith("HI"))
                    {
                        return true;
                    }
                    else if (ans.answerstrings[0].StartsWith("LOW"))
                    {
                        return false;
                    }
                    else throw new InvalidOperationException("Reading input pin failed - message was: " + ans.answerstrings[0]);
                }
                else
                {
                    throw new InvalidOperationException("Reading input pin failed - number of lines read was " + ans.answerstrings.Count);
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("GetInputPinIsHigh(int): Reader / computer communication error", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public string GetTagHandle()
        {
            throw new NotImplementedException("GetTagHandle(): Not implemented yet");
        }

        /// <summary>
        /// Passes a raw command to the reader without validation, and resets _answercounter to -1
        /// so the next ReaderDirectRead fetches a fresh reply. The lock is held only for the send,
        /// so another call can use the port between the send and the read.
        /// </summary>
        public void ReaderDirectSend(string toSend)
        {
            // this port gives you direct access to the <Reader> class
            // so you may have to provide some sort of protective mechanism
            // here - and no input error checking - you ARE the error check

            // check parameters for sanity
            if (toSend == null)
            {
                throw new ArgumentNullException("toSend", "ReaderDirectSend(string): String to send to reader was null");
            }
            // busy-channel
            if (!local_mutex.WaitOne(100, false))
            {
                throw new InvalidOperationException("ReaderDirectSend(): Reader is busy");
            }
            // send string
            try
            {
                // Sent with sendRequest, the same path the typed methods use, so whatever framing
                // that applies also applies here.
                local_devicehandle.sendRequest(toSend);

                // reset answer counter
                _answercounter = -1;
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception ie)
            {
                local_mutex.ReleaseMutex();
                throw new InvalidOperationException("ReaderDirectSend(): Sending failed", ie);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        public string ReaderDirectRead()
        {
            // check whether this is first read after sending cmd. string
            if (_answercounter < 0)
            {
                // busy-channel
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new InvalidOperationException("ReaderDirectRead(): Reader is busy");
                }

                // read answer from device
                try
                {
                    // reset provider (/ reader class)
                    _directAnswer = local_devicehandle.readAnswer();

                    // return answer and mark that value has been returned
                    if (_directAnswer.answerstrings.Count > 0)
                    {
                        _answercounter = 1;
                        return _directAnswer.answerstrings[0];
                    }
                    else
                    {
                        // An empty reply leaves _answercounter at -1, so the next call tries to
                        // read a new reply.
                        throw new TimeoutException("ReaderDirectRead(): currently, no further answers available from reader");
                    }
                }
                catch (TimeoutException)
                {
                    // Rethrown unchanged so callers can tell "no more lines" from a real failure;
                    // finally still releases the lock.
                    throw;
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception pe)
                {
                    local_mutex.ReleaseMutex();
                    throw new InvalidOperationException("ReaderDirectRead(): Reading failed", pe);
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
            // or check whether answer was already read once
            else if (_answercounter < _directAnswer.answerstrings.Count)
            {
                // _answercounter counts the lines already returned, so after the increment it
                // points one past the line returned below.
                _answercounter++;

                return _directAnswer.answerstrings[_answercounter - 1];
            }
            // everything has been read from latest answer
            throw new TimeoutException("ReaderDirectRead(): currently, no further answers available from reader");
        }

        /// <summary>
        /// Shuts the reader down. If the lock is not free at once, it clears the shared _continue
        /// flag through CancelContinuousWriteData, which stops any kind of continuous worker, and
        /// then waits up to two seconds more.
        /// </summary>
        public void Close()
        {
            try
            {
                if (!local_mutex.WaitOne(0, false))
                {
                    CancelContinuousWriteData();
                    if (!local_mutex.WaitOne(2000, false))
                    {
                        // This busy exception is swallowed by the empty catch below, so RST and
                        // CloseConnection are sent even when the lock was never obtained.
                        throw new InvalidOperationException("Close(): Reader is busy");
                    }
                }
            }
            catch { }
            // reset reader
            try
            {
                // RST goes out before the connection is closed. A failure in either step is
                // ignored, and the mutex is still released and closed afterwards.
                local_devicehandle.sendRequest("RST");
                local_devicehandle.CloseConnection();
            }
            catch { }
            // clean up port occupied flag
            try
            {
                // Release and Close share one try. If this thread does not hold the lock, the
                // release throws and Close is skipped.
                local_mutex.ReleaseMutex();
                local_mutex.Close();
            }
            catch { }
        }

        /// <summary>
        /// Runs the same shutdown as Close, but only once per instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }


        /// <summary>
        /// The disposing argument is not consulted. The body runs only on the first call, and
        /// isDisposed is set even if every step failed. Close does not set isDisposed, so Dispose
        /// after Close repeats the shutdown and swallows the failures on the already closed mutex.
        /// </summary>
        internal void Dispose(bool disposing)
        {
            // shutdown antennas
            if (!this.isDisposed)
            {
                try
                {
                    if (!local_mutex.WaitOne(0, false))
                    {
                        CancelContinuousWriteData();
                        // The result of this wait is ignored, so RST follows whether or not the
                        // worker let go of the lock in time.
                        local_mutex.WaitOne(2000, false);
                    }
                    local_devicehandle.sendRequest("RST");
                    local_devicehandle.CloseConnection();
                }
                catch { }
                try
                {
                    local_mutex.ReleaseMutex();
                    local_mutex.Close();
                }
                catch { }
            }
            this.isDisposed = true;
        }


        /// <summary>
        /// Sends one LCK for the given bank with access mode 0–3 and returns the EPC line that
        /// follows each OK!. Those lines are only collected while tag reporting is on, so with it
        /// off the list stays empty even when tags were locked. This overload raises no events.
        /// </summary>
        public List<string> SetTagBlockLockState(string blockToLock, int mode, bool untilLocked)
        {
            List<string> retVal = new List<string>();
            if (blockToLock == null)
            {
                throw new System.ArgumentNullException("blockToLock", "SetTagBlockLockState(string, int, bool): No information on which block to lock was passed");
            }
            // Only the prefix is tested, case-insensitively, so a string such as "EPCX" passes and
            // is sent as given.
            if (blockToLock.ToUpper().StartsWith("EPC") == false && blockToLock.ToUpper().StartsWith("TID") == false && blockToLock.ToUpper().StartsWith("USR") == false && blockToLock.ToUpper().StartsWith("ACP") == false && blockToLock.ToUpper().StartsWith("KLP") == false)
            {
                // illegal string
                throw new System.ArgumentOutOfRangeException("blockToLock", "SetTagBlockLockState(string, int, bool): blockToLock has to be either EPC, TID, USR, ACP or KLP");
            }
            if (mode < 0 || mode > 3)
            {
                // illegal setting
                throw new System.ArgumentOutOfRangeException("mode", "SetTagBlockLockState(string, int, bool): The access mode setting has to be between 0 and 3");
            }
            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                throw new System.InvalidOperationException("SetTagBlockLockState(string, int, bool): Port is busy!");
            }
            try
            {
                // Example: untilLocked true, local_CNT 1, block "USR", mode 2 sends "CNR BAR LCK
                // SSL USR 2"; untilLocked false with local_CNT 32 sends "LCK USR 2".
                local_devicehandle.sendRequest((untilLocked ? "CNR BAR " : "") + "LCK " + (local_CNT == 1 ? "SSL " : "") + blockToLock + " " + mode);
                Answer ans = local_devicehandle.readAnswer();
                // With untilLocked, one-line replies are read past; the first reply with two or
                // more lines is the one parsed.
                while (untilLocked && ans.answerstrings.Count == 1)
                {
                    ans = local_devicehandle.readAnswer();
                }
                // The last line, or the last two with untilLocked, is never examined. After an OK!
                // the loop skips one line for the EPC if reporting is on and one more for RSSI.
                // Example with both on: OK!, EPC, RSSI, OK!, EPC, RSSI plus one final line returns
                // two EPCs.
                for (int i = 0; i < ans.answerstrings.Count - (untilLocked ? 2 : 1); i++)
                {
                    if (ans.answerstrings[i].StartsWith("OK!"))
                    {
                        if (_tagReporting)
                        {
                            i++;
                            retVal.Add(ans.answerstrings[i]);
                        }
                        if (_RSSI)
                        {
                            i++;
                        }
                    }
                    else
                    {
                        // Every line that is not OK! is read as an error code. _getErrorString
                        // returns "" for codes it does not know, and then the loop carries on
                        // instead of throwing. A line shorter than three characters makes
                        // Substring throw, which the outer catch wraps.
                        string errorMsg = _getErrorString(ans.answerstrings[i]);
                        if (_tagReporting) { i++; }
                        // After an error, the EPC line (when reporting) and then a following line
                        // starting with "-" are both skipped, so the next iteration starts at the
                        // next result.
                        if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                        {
                            i++;
                        }
                        if (errorMsg.Length > 0)
                        {
                            throw new InvalidOperationException(errorMsg);
                        }
                    }
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new System.InvalidOperationException("SetTagBlockLockState(string, int, bool): Communication error detected", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
            return retVal;
        }

        /// <summary>
        /// Runs INV and returns the raw tag lines. With untilSuccess it adds CNR BAR and keeps
        /// reading; without it, the first reply is parsed whatever it contains. No events are
        /// raised and no queue is touched.
        /// </summary>
        public List<string> EPCRead(bool untilSuccess)
        {
            List<string> retVal = new List<string>();
            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                throw new System.InvalidOperationException("EPCRead(bool): Port is busy!");
            }
            try
            {
                // Example: untilSuccess true, local_CNT 1 sends "CNR BAR INV SSL"; false with any
                // other count sends "INV".
                local_devicehandle.sendRequest((untilSuccess ? "CNR BAR " : "") + "INV" + (local_CNT == 1 ? " SSL" : ""));
                Answer ans = local_devicehandle.readAnswer();
                // Each new reply overwrites the previous one, so only the tags in the reply whose
                // last line contains BRA are returned. Tags in earlier replies are discarded.
                while (untilSuccess && !ans.answerstrings[ans.answerstrings.Count - 1].Contains("BRA"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                string errorMsg = "";
                for (int i = 0; i < ans.answerstrings.Count; i++)
                {
                    // looking for responses
                    if (ans.answerstrings[i].StartsWith("PRO") == false && ans.answerstrings[i].StartsWith("IVF") == false && ans.answerstrings[i].StartsWith("BRA") == false)
                    {
                        // A three-character line or one starting with HBE is an error code, not a
                        // tag. Every other line apart from PRO, IVF and BRA is taken as a tag and
                        // added to the result. With reporting and RSSI on, each tag uses three
                        // lines: the tag line, the EPC line and the RSSI line.
                        if (ans.answerstrings[i].Length == 3 || ans.answerstrings[i].StartsWith("HBE"))
                        {
                            // no EPC answer but some error code answer - probably from failed access command
                            errorMsg = _getErrorString(ans.answerstrings[i]);
                            if (_tagReporting)
                            {
                                i++;
                            }
                            if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                            {
                                i++;
                            }
                            if (errorMsg.Length > 0)
                            {
                                throw new InvalidOperationException(errorMsg);
                            }
                        }
                        else
                        {
                            // found tag - store tag answer & remove EPC length form EPC-STRING
                            retVal.Add(ans.answerstrings[i]);

                            // check whether tag reporting is enabled
                            if (_tagReporting)
                            {
                                // remove value which was sent - not needed in this context
                                i++;
                            }

                            // check whether rssi measurement is enabled
                            if (_RSSI)
                            {
                                // remove rssi string - not needed in this context
                                i++;
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new System.InvalidOperationException("EPCRead(bool): Communication error detected", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
            return retVal;
        }

        public List<string> ReadDataFromTag(string blockToRead, int offset, int numberBlocks, bool untilRead)
        {
            List<string> retVal = new List<string>();
            // Strings shorter than three characters are rejected with ArgumentNullException, not
            // ArgumentOutOfRangeException. A null blockToRead fails on Length with
            // NullReferenceException before any check.
            if (blockToRead.Length < 3)
            {
                throw new System.ArgumentNullException("blockToRead", "ReadDataFromTag(string, int, int, bool): No valid information on which block to read was passed");
            }
            // RES passes this prefix test but matches no case in the switch below, so it is still
            // rejected there by the default branch.
            if (blockToRead.ToUpper().StartsWith("NSI") == false && blockToRead.ToUpper().StartsWith("PCLENGTH") == false && blockToRead.ToUpper().StartsWith("EPC") == false && blockToRead.ToUpper().StartsWith("TID") == false && blockToRead.ToUpper().StartsWith("USR") == false && blockToRead.ToUpper().StartsWith("RES") == false && blockToRead.ToUpper().StartsWith("ACP") == false && blockToRead.ToUpper().StartsWith("KLP") == false)
            {
                // illegal string
                throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
            }
            if (offset < 0)
            {
                throw new System.ArgumentOutOfRangeException("offset", "ReadDataFromTag(string, int, int, bool): offset passed was negative - it has to be a positive number");
            }
            if (numberBlocks < 0)
            {
                throw new System.ArgumentOutOfRangeException("numberBlocks", "ReadDataFromTag(string, int, int, bool): numberBlocks passed was negative - it has to be a positive number or zero (for reading all blocks)");
            }
            // since we parse the strings using a queue everytime - do it converted to a smaller string at this point and not later on (like above, don't take for granted that the string will be passed in uppercase)
            string stringMemoryBank = "EPC";

            // The case-insensitive three-letter prefix picks the bank. EPC, TID, USR, ACP, KLP and
            // NSI must be exactly three characters. Any eight-character string starting with PCL
            // is taken as PCLENGTH and becomes the code LEN.
            switch (blockToRead.ToUpper().Substring(0, 3))
            {
                case "EPC":
                case "TID":
                case "USR":
                case "ACP":
                case "KLP":
                case "NSI":
                    if (blockToRead.Length > 3)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    stringMemoryBank = blockToRead.ToUpper().Substring(0, 3);
                    break;
                case "PCL":
                    if (blockToRead.Length != 8)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    stringMemoryBank = "LEN";
                    break;
                default:
                    // illegal string
                    throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, RES, ACP or KLP");
            }
            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                throw new System.InvalidOperationException("ReadDataFromTag(string, int, int, bool): Port is busy!");
            }
            try
            {
                switch (stringMemoryBank)
                {
                    case "LEN":
                    case "NSI":
                    case "EPC":
                        // PC length, NSI and EPC reads all read the EPC bank from word 0.
                        // numberBlocks 0 sends "0" to read the whole bank; otherwise offset +
                        // numberBlocks + 2 words are requested in hex, e.g. offset 1 with 4 blocks
                        // sends "RDT EPC 0 07".
                        local_devicehandle.sendRequest((untilRead ? "CNR BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + "EPC 0 " + (numberBlocks == 0 ? "0" : (offset + numberBlocks + 2).ToString("X2")));
                        break;
                    case "ACP":
                        // Passwords are read as two words from the RES bank, at word 2 for the
                        // access password and word 0 for the kill password. offset and
                        // numberBlocks are ignored for them.
                        local_devicehandle.sendRequest((untilRead ? "CNR BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + "RES 2 2");
                        break;
                    case "KLP":
                        local_devicehandle.sendRequest((untilRead ? "CNR BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + "RES 0 2");
                        break;
                    default:
                        // Offset and block count are both sent as two hex digits.
                        local_devicehandle.sendRequest((untilRead ? "CNR BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + stringMemoryBank + " " + offset.ToString("X2") + " " + numberBlocks.ToString("X2"));
                        break;
                }
                Answer ans = local_devicehandle.readAnswer();
                // With untilRead, replies are read until one ends with a line containing BRA, and
                // only that last reply is parsed.
                while (untilRead && !ans.answerstrings[ans.answerstrings.Count - 1].Contains("BRA"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                for (int i = 0; i < ans.answerstrings.Count; i++)
                {
                    // looking for responses
                    if (ans.answerstrings[i].StartsWith("PRO") == false && ans.answerstrings[i].StartsWith("IVF") == false && ans.answerstrings[i].StartsWith("BRA") == false)
                    {
                        // The same error-line test as in EPCRead(bool): three characters, or a
                        // line starting with HBE.
                        if (ans.answerstrings[i].Length == 3 || ans.answerstrings[i].StartsWith("HBE"))
                        {
                            // no EPC answer but some error code answer - probably from failed access command
                            string errorMsg = _getErrorString(ans.answerstrings[i]);
                            if (_tagReporting)
                            {
                                i++;
                            }
                            if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                            {
                                i++;
                            }
                            if (errorMsg.Length > 0)
                            {
                                throw new InvalidOperationException(errorMsg);
                            }
                        }
                        else
                        {
                            switch (stringMemoryBank)
                            {
                                case "EPC":
                                    // removing PC and CRC words from the EPC answer
                                    if (ans.answerstrings[i].Length > 8 + offset * 4)
                                    {
                                        // For EPC the first 8 + 4·offset characters are cut off
                                        // and everything after them is kept, so the result is not
                                        // limited to numberBlocks words; e.g. offset 1 drops 12
                                        // characters. A line no longer than the cut becomes ""
                                        // instead of failing.
                                        ans.answerstrings[i] = ans.answerstrings[i].Substring(8 + offset * 4);
                                    }
                                    else
                                    {
                                        ans.answerstrings[i] = "";
                                    }
                                    break;
                                case "NSI":
                                    // NSI keeps characters 6–7 and LEN keeps characters 4–5, e.g.
                                    // "12343000ABCD" gives "00" for NSI and "30" for LEN. A line
                                    // that is too short throws, and the outer catch wraps the
                                    // exception. TID, USR and password lines are added unchanged.
                                    ans.answerstrings[i] = ans.answerstrings[i].Substring(6, 2);
                                    break;
                                case "LEN":
                                    ans.answerstrings[i] = ans.answerstrings[i].Substring(4, 2);
                                    break;
                            }
                            // found tag 
                            retVal.Add(ans.answerstrings[i]);

                            // check whether tag reporting is enabled
                            if (_tagReporting)
                            {
                                // With reporting on, the EPC line after each data line is skipped
                                // here, so it is not returned alongside the data.
                                i++;
                            }
                            // check whether rssi measurement is enabled
                            if (_RSSI)
                            {
                                // remove rssi string - not needed in this context
                                i++;
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new System.InvalidOperationException("ReadDataFromTag(string, int, int, bool): Communication error detected", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
            return retVal;
        }

        /// <summary>
        /// Validates the data for the chosen bank and sends WDT, adding CNR BAR when untilWritten.
        /// It returns the EPC line after each OK! when reporting is on, and after an EPC write it
        /// switches the RF field off and on again.
        /// </summary>
        public List<string> WriteDataOnTag(string blockToWrite, string dataToWrite, int offset, bool untilWritten)
        {
            List<string> retVal = new List<string>();
            // Same short-string rule as the reads. A null blockToWrite fails on Length before any
            // check, while a null dataToWrite is caught just below.
            if (blockToWrite.Length < 3)
            {
                throw new System.ArgumentNullException("blockToWrite", "WriteDataOnTag(string, string, int, bool): No valid information on which block to write was passed");
            }
            if (blockToWrite.ToUpper().StartsWith("NSI") == false && blockToWrite.ToUpper().StartsWith("PCLENGTH") == false && blockToWrite.ToUpper().StartsWith("EPC") == false && blockToWrite.ToUpper().StartsWith("TID") == false && blockToWrite.ToUpper().StartsWith("USR") == false && blockToWrite.ToUpper().StartsWith("RES") == false && blockToWrite.ToUpper().StartsWith("ACP") == false && blockToWrite.ToUpper().StartsWith("KLP") == false)
            {
                // illegal string
                throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
            }
            if (dataToWrite == null)
            {
                throw new System.ArgumentNullException("dataToWrite", "WriteDataOnTag(string, string, int, bool): No data to write was passed");
            }
            switch (blockToWrite.ToUpper().Substring(0, 3))
            {
                case "EPC":
                case "TID":
                case "USR":
                    // EPC, TID and USR data must consist of whole four-hex-digit words, each
                    // parsed on its own. An empty string passes because the loop runs zero times.
                    // offset is not range-checked in this method.
                    if (dataToWrite.Length % 4 != 0)
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write has to consist of a multiple of 4 hex digits");
                    }
                    // check for invalid characters in data to write
                    try
                    {
                        for (int i = 0; i < dataToWrite.Length / 4; i++)
                        {
                            int.Parse(dataToWrite.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write has to consist of a multiple of 4 hex digits");
                    }
                    break;
                case "ACP":
                case "KLP":
                    // ACP and KLP must be exactly three letters long. Their data must be eight hex
                    // digits, checked as two four-digit groups.
                    if (blockToWrite.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    if (dataToWrite.Length != 8)
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write as a password has to consist of 8 hex digits");
                    }
                    // check for invalid characters in data to write
                    try
                    {
                        for (int i = 0; i < dataToWrite.Length / 4; i++)
                        {
                            int.Parse(dataToWrite.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write as a password has to consist of 8 hex digits");
                    }
                    break;
                case "PCL":
                    // PC length is a decimal from 0 to 31 of at most two characters. The range
                    // exception thrown inside the try is caught and replaced by an identical one.
                    if (dataToWrite.Length > 2)
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The PC length to write has to be a 1 or 2 digit decimal number (default is 6 words which is 96 bit)");
                    }
                    try
                    {
                        if (Int32.Parse(dataToWrite) > 31 || Int32.Parse(dataToWrite) < 0)
                        {
                            throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write has to consist of a decimal number between 0 and 31 as pclength");
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write has to consist of a decimal number between 0 and 31 as pclength");
                    }
                    break;
                case "NSI":
                    if (blockToWrite.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    // NSI data is exactly three hex digits whose first digit is 0 or 1, e.g. "130"
                    // passes and "230" does not.
                    if (dataToWrite.Length != 3 || !(dataToWrite.StartsWith("1") || dataToWrite.StartsWith("0")))
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write as NSI has to be three hex digits of which the first one is either 0 or 1");
                    }
                    try
                    {
                        int.Parse(dataToWrite, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool): The data string to write as NSI has to be three hex digits of which the first one is either 0 or 1");
                    }
                    break;
                default:
                    // illegal string
                    throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, RES, ACP or KLP");
            }
            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                throw new System.InvalidOperationException("WriteDataOnTag(string, string, int, bool): Port is busy!");
            }
            try
            {
                // EPC, USR and TID send blockToWrite as passed, not upper-cased, and the offset is
                // sent as at least two hex digits. The other banks send fixed codes, e.g. an
                // access password goes to RES word 2 and a kill password to RES word 0.
                switch (blockToWrite.ToUpper().Substring(0, 3))
                {
                    case "PCL":
                        local_devicehandle.sendRequest((untilWritten ? "CNR BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "LEN " + dataToWrite);
                        break;
                    case "NSI":
                        local_devicehandle.sendRequest((untilWritten ? "CNR BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "NSI " + dataToWrite);
                        break;
                    case "ACP":
                        local_devicehandle.sendRequest((untilWritten ? "CNR BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "RES 2 " + dataToWrite);
                        break;
                    case "KLP":
                        local_devicehandle.sendRequest((untilWritten ? "CNR BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "RES 0 " + dataToWrite);
                        break;
                    case "EPC":
                    case "USR":
                    case "TID":
                        local_devicehandle.sendRequest((untilWritten ? "CNR BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + blockToWrite + " " + offset.ToString("X2") + " " + dataToWrite);
                        break;
                }
                Answer ans = local_devicehandle.readAnswer();
                // As with the reads, only the reply carrying BRA is parsed when untilWritten is
                // set.
                while (untilWritten && !ans.answerstrings[ans.answerstrings.Count - 1].Contains("BRA"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                for (int i = 0; i < ans.answerstrings.Count; i++)
                {
                    // looking for responses
                    if (ans.answerstrings[i].StartsWith("PRO") == false && ans.answerstrings[i].StartsWith("IVF") == false && ans.answerstrings[i].StartsWith("BRA") == false)
                    {
                        if (ans.answerstrings[i].StartsWith("OK!"))
                        {
                            if (_tagReporting)
                            {
                                i++;
                                retVal.Add(ans.answerstrings[i]);
                            }
                            if (_RSSI)
                            {
                                i++;
                            }
                        }
                        else
                        {
                            string errorMsg = _getErrorString(ans.answerstrings[i]);
                            if (_tagReporting) { i++; }
                            if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                            {
                                i++;
                            }
                            if (errorMsg.Length > 0)
                            {
                                throw new InvalidOperationException(errorMsg);
                            }
                        }
                    }
                }
                // Case-sensitive, unlike the validation above, so a write to "epc" skips the power
                // cycle.
                if (blockToWrite.StartsWith("EPC"))
                {
                    // if tag EPC was written, we need to send a new power on
                    // command to force all tags to reload their EPC from memory
                    // into their internal cache unless protected by undocumented command ZQR
                    // first, turn off power
                    local_devicehandle.sendRequest("SRI OFF");
                    ans = local_devicehandle.readAnswer();
                    if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                    {
                        throw new InvalidOperationException("Couldn't depower tags");
                    }
                    // The field stays off for 50 ms between SRI OFF and SRI ON. Both replies must
                    // be a single OK! line, and neither gets the IVF skip.
                    System.Threading.Thread.Sleep(50);
                    local_devicehandle.sendRequest("SRI ON");
                    ans = local_devicehandle.readAnswer();
                    if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                    {
                        throw new InvalidOperationException("Couldn't repower tags");
                    }
                }
                // Returning from inside the try still runs the finally release.
                return retVal;
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new System.InvalidOperationException("WriteDataOnTag(string, string, int, bool): Communication error detected", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
        }

        /// <summary>
        /// Sends KIL, adding CNR BAR when untilKilled, and returns the EPC line after each OK! when
        /// reporting is on. No password is sent here; KillTag(string, bool, bool) sets one with
        /// SetKillPasswordToUse before its own KIL.
        /// </summary>
        public List<string> KillTag(bool untilKilled)
        {
            List<string> retVal = new List<string>();
            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                throw new System.InvalidOperationException("KillTag(bool): Port is busy!");
            }
            try
            {
                // With local_CNT other than 1 the command is "KIL " with a trailing space; with 1
                // it is "KIL SSL".
                local_devicehandle.sendRequest((untilKilled ? "CNR BAR " : "") + "KIL " + (local_CNT == 1 ? "SSL" : ""));
                Answer ans = local_devicehandle.readAnswer();
                while (untilKilled && !ans.answerstrings[ans.answerstrings.Count - 1].Contains("BRA"))
                {
                    ans = local_devicehandle.readAnswer();
                }
                // Every line is examined, including the last, unlike the list form of
                // SetTagBlockLockState.
                for (int i = 0; i < ans.answerstrings.Count; i++)
                {
                    // looking for responses
                    if (ans.answerstrings[i].StartsWith("PRO") == false && ans.answerstrings[i].StartsWith("IVF") == false && ans.answerstrings[i].StartsWith("BRA") == false)
                    {
                        if (ans.answerstrings[i].StartsWith("OK!"))
                        {
                            // kill password reached a tag
                            if (_tagReporting)
                            {
                                i++;
                                retVal.Add(ans.answerstrings[i]);
                            }
                            if (_RSSI)
                            {
                                i++;
                            }
                        }
                        else
                        {
                            // something failed
                            string errorMsg = _getErrorString(ans.answerstrings[i]);
                            if (_tagReporting) { i++; }
                            if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                            {
                                i++;
                            }
                            if (errorMsg.Length > 0)
                            {
                                throw new InvalidOperationException(errorMsg);
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException oe)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // forward exception
                throw new System.ObjectDisposedException("Communication interface", oe);
            }
            catch (Exception e)
            {
                local_mutex.ReleaseMutex();
                throw new System.InvalidOperationException("KillTag(bool, bool): Communication error detected", e);
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
            }
            return retVal;
        }

        /// <summary>
        /// With continuously, it stores the arguments in _BLK, _MOD and _BAR, starts
        /// _AsyncLCKMethod on a new background thread and returns at once; results then arrive
        /// through events and _LockedTagQueue. Otherwise one LCK is sent and parsed on the calling
        /// thread.
        /// </summary>
        public void SetTagBlockLockState(string blockToLock, int mode, bool continuously, bool breakAtLock)
        {
            if (blockToLock == null)
            {
                throw new System.ArgumentNullException("blockToLock", "SetTagBlockLockState(string, int, bool, bool): No information on which block to lock was passed");
            }
            if (blockToLock.ToUpper().StartsWith("EPC") == false && blockToLock.ToUpper().StartsWith("TID") == false && blockToLock.ToUpper().StartsWith("USR") == false && blockToLock.ToUpper().StartsWith("ACP") == false && blockToLock.ToUpper().StartsWith("KLP") == false)
            {
                // illegal string
                throw new System.ArgumentOutOfRangeException("blockToLock", "SetTagBlockLockState(string, int, bool, bool): blockToLock has to be either EPC, TID, USR, ACP or KLP");
            }
            if (mode < 0 || mode > 3)
            {
                // illegal setting
                throw new System.ArgumentOutOfRangeException("mode", "SetTagBlockLockState(string, int, bool, bool): The access mode setting has to be between 0 and 3");
            }
            if (continuously)
            {
                // store lock parameters in class variables (not nice, but feasible and thread-safe)
                try
                {
                    // _BLK is also used by continuous writes and _BAR by every worker. The worker
                    // copies these fields into locals when it starts running.
                    _BLK = blockToLock;
                    _MOD = mode;
                    _BAR = breakAtLock;
                    // _continue is shared by every continuous operation and cleared by any Cancel
                    // method. Setting it true here re-arms it after an earlier cancel.
                    _continue = true;
                    _AsyncRead = new Thread(new ThreadStart(this._AsyncLCKMethod));
                    // A background thread does not keep the process alive. The Thread object is
                    // kept only in _AsyncRead and is never joined.
                    _AsyncRead.IsBackground = true;
                    _AsyncRead.Start();
                }
                catch (Exception e)
                {
                    throw new System.InvalidOperationException("SetTagBlockLockState(string, int, bool, bool): Could not start asynchronous worker thread", e);
                }

            }
            else
            {
                // avoid mis-execution by multi-access
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new System.InvalidOperationException("SetTagBlockLockState(string, int, bool, bool): Port is busy!");
                }
                try
                {
                    // Unlike the list form there is no CNR BAR here and no extra read; exactly one
                    // reply is parsed.
                    local_devicehandle.sendRequest("LCK " + (local_CNT == 1 ? "SSL " : "") + blockToLock + " " + mode);
                    Answer ans = local_devicehandle.readAnswer();
                    for (int i = 0; i < ans.answerstrings.Count; i++)
                    {
                        // if it's an IVF command, the 'lock succeeded' in fact was just a queue report answer
                        if (!ans.answerstrings[i].StartsWith("IVF"))
                        {
                            if (ans.answerstrings[i].StartsWith("OK!"))
                            {
                                // found a tag that mess with  
                                RfidTag tag = new RfidTag();
                                if (_tagReporting)
                                {
                                    i++;
                                    tag._EPC = ans.answerstrings[i];
                                }
                                if (_RSSI)
                                {
                                    i++;
                                    if (_tagReporting)
                                    {
                                        // RSSI is stored only when reporting is on; otherwise it
                                        // is still parsed, so a non-numeric RSSI line throws in
                                        // both cases.
                                        tag._RSSI = int.Parse(ans.answerstrings[i]);
                                    }
                                    else
                                    {
                                        int.Parse(ans.answerstrings[i]);
                                    }
                                }
                                if (_tagReporting)
                                {
                                    // Tags are queued only with reporting on, because without it
                                    // there is no EPC to store. The changed event still fires for
                                    // every OK!.
                                    lock (_LockedTagQueue) { _LockedTagQueue.Enqueue(tag); }
                                }
                                if (this.TagBlockLockStateChangedEvent != null)
                                {
                                    this.TagBlockLockStateChangedEvent(this, new EventArgs());
                                }
                            }
                            else
                            {
                                // something failed
                                string errorMsg = _getErrorString(ans.answerstrings[i]);
                                if (_tagReporting) { i++; }
                                if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                {
                                    i++;
                                }
                                if (errorMsg.Length > 0)
                                {
                                    throw new InvalidOperationException(errorMsg);
                                }
                            }
                        }
                    }
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    local_mutex.ReleaseMutex();
                    // Raised here before rethrowing and again from finally, so a failed call
                    // raises the completed event twice.
                    if (this.TagBlockLockStateChangeCompletedEvent != null)
                    {
                        this.TagBlockLockStateChangeCompletedEvent(this, new EventArgs());
                    }
                    throw new System.InvalidOperationException("SetTagBlockLockState(string, int, bool, bool): Communication error detected", e);
                }
                finally
                {
                    try { local_mutex.ReleaseMutex(); }
                    catch { }
                    if (this.TagBlockLockStateChangeCompletedEvent != null)
                    {
                        this.TagBlockLockStateChangeCompletedEvent(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Clears _continue and waits up to 200 ms for the worker to release the lock, handing it
        /// back at once if it gets it. It returns after the timeout even if the worker is still
        /// running. All four Cancel methods have this same body, so any of them stops whichever
        /// worker is running.
        /// </summary>
        public void CancelContinuousSetTagBlockLockState()
        {
            _continue = false;
            // wait for mutex
            if (local_mutex.WaitOne(200, false))
            {
                local_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Runs inventory either as a continuous worker (_AsyncINVMethod) or once on the calling
        /// thread. In both cases each tag becomes an RfidTag in _ReadTagQueue, followed by
        /// EPCReadEvent.
        /// </summary>
        public void EPCRead(bool continuously, bool breakAtRead)
        {
            if (continuously)
            {
                // store inventory parameters in class variables (not nice, but feasible and thread-safe)
                try
                {
                    // Only _BAR and _continue are needed; the worker takes local_CNT from the
                    // field when it builds its command.
                    _BAR = breakAtRead;
                    _continue = true;
                    _AsyncRead = new Thread(new ThreadStart(this._AsyncINVMethod));
                    _AsyncRead.IsBackground = true;
                    _AsyncRead.Start();
                }
                catch (Exception e)
                {
                    throw new System.InvalidOperationException("EPCRead(bool, bool): Could not start asynchronous worker thread", e);
                }
            }
            else
            {
                // avoid mis-execution by multi-access
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new System.InvalidOperationException("EPCRead(bool, bool): Port is busy!");
                }
                try
                {
                    local_devicehandle.sendRequest("INV" + (local_CNT == 1 ? " SSL" : ""));
                    Answer ans = local_devicehandle.readAnswer();
                    // If the first reply ends with a line containing OK!, it is discarded and the
                    // next reply is parsed instead.
                    if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("OK!"))
                    {
                        ans = local_devicehandle.readAnswer();
                    }
                    string errorMsg = "";
                    for (int i = 0; i < ans.answerstrings.Count; i++)
                    {
                        // looking for responses
                        if (ans.answerstrings[i].StartsWith("IVF"))
                        {
                            // An IVF line produces the inventory-completed event instead of a tag.
                            if (this.EPCReadInventoryCompletedEvent != null)
                            {
                                this.EPCReadInventoryCompletedEvent(this, new EventArgs());
                            }
                        }
                        else if (ans.answerstrings[i].Length == 3 || ans.answerstrings[i].StartsWith("HBE"))
                        {
                            // no EPC answer but some error code answer - probably from failed access command
                            errorMsg = _getErrorString(ans.answerstrings[i]);
                            if (_tagReporting)
                            {
                                i++;
                            }
                            if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                            {
                                i++;
                            }
                            if (errorMsg.Length > 0)
                            {
                                throw new InvalidOperationException(errorMsg);
                            }
                        }
                        else
                        {
                            RfidTag tag = new RfidTag();
                            // found tag - store tag answer & remove EPC length form EPC-STRING
                            tag.EPC = ans.answerstrings[i];
                            // check whether tag reporting is enabled
                            if (_tagReporting)
                            {
                                // remove value which was sent - not needed in this context
                                i++;
                            }
                            // check whether rssi measurement is enabled
                            if (_RSSI)
                            {
                                // remove rssi string - not needed in this context
                                i++;
                                // The RSSI line must be an integer string, or int.Parse throws and
                                // the whole call fails wrapped.
                                tag.RSSI = int.Parse(ans.answerstrings[i]);
                            }
                            // add split string to queue
                            lock (_ReadTagQueue) { _ReadTagQueue.Enqueue(tag); }
                            if (this.EPCReadEvent != null)
                            {
                                this.EPCReadEvent(this, new EventArgs());
                            }
                        }
                    }
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    local_mutex.ReleaseMutex();
                    if (this.EPCReadCompletedEvent != null)
                    {
                        this.EPCReadCompletedEvent(this, new EventArgs());
                    }
                    throw new System.InvalidOperationException("EPCRead(bool, bool): Communication error detected", e);
                }
                finally
                {
                    try { local_mutex.ReleaseMutex(); }
                    catch { }
                    if (this.EPCReadCompletedEvent != null)
                    {
                        this.EPCReadCompletedEvent(this, new EventArgs());
                    }
                }
            }
        }

        public void CancelContinuousEPCInventory()
        {
            _continue = false;
            // wait for mutex
            if (local_mutex.WaitOne(200, false))
            {
                local_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Same bank validation and mapping as the list-returning ReadDataFromTag. The results are
        /// RfidTag objects in _ReadTagQueue, announced through DataReadEvent, or the call is handed
        /// to _AsyncRDTMethod when continuously is set.
        /// </summary>
        public void ReadDataFromTag(string blockToRead, int offset, int numberBlocks, bool continuously, bool breakAtRead)
        {
            if (blockToRead.Length < 3)
            {
                throw new System.ArgumentNullException("blockToRead", "ReadDataFromTag(string, int, int, bool, bool): No valid information on which block to read was passed");
            }
            if (blockToRead.ToUpper().StartsWith("NSI") == false && blockToRead.ToUpper().StartsWith("PCLENGTH") == false && blockToRead.ToUpper().StartsWith("EPC") == false && blockToRead.ToUpper().StartsWith("TID") == false && blockToRead.ToUpper().StartsWith("USR") == false && blockToRead.ToUpper().StartsWith("RES") == false && blockToRead.ToUpper().StartsWith("ACP") == false && blockToRead.ToUpper().StartsWith("KLP") == false)
            {
                // illegal string
                throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
            }
            if (offset < 0)
            {
                throw new System.ArgumentOutOfRangeException("offset", "ReadDataFromTag(string, int, int, bool, bool): offset passed was negative - it has to be a positive number");
            }
            if (numberBlocks < 0)
            {
                throw new System.ArgumentOutOfRangeException("numberBlocks", "ReadDataFromTag(string, int, int, bool, bool): numberBlocks passed was negative - it has to be a positive number or zero (for reading all blocks)");
            }
            // since we parse the strings using a queue everytime - do it converted to a smaller string at this point and not later on (like above, don't take for granted that the string will be passed in uppercase)
            string stringMemoryBank = "EPC";

            switch (blockToRead.ToUpper().Substring(0, 3))
            {
                case "EPC":
                case "TID":
                case "USR":
                case "ACP":
                case "KLP":
                case "NSI":
                    if (blockToRead.Length > 3)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    stringMemoryBank = blockToRead.ToUpper().Substring(0, 3);
                    break;
                case "PCL":
                    if (blockToRead.Length != 8)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    stringMemoryBank = "LEN";
                    break;
                default:
                    // illegal string
                    throw new System.ArgumentOutOfRangeException("blockToRead", "ReadDataFromTag(string, int, int, bool, bool): blockToRead has to be either NSI, PCLENGTH, EPC, TID, USR, RES, ACP or KLP");
            }
            if (continuously)
            {
                // store reading parameters in class variables (not nice, but feasible)
                try
                {
                    // Reads use _MBLK for the bank code, not _BLK, so a continuous lock or write
                    // started later does not change which bank a running read worker copied.
                    _MBLK = stringMemoryBank;
                    _OFS = offset;
                    _NBK = numberBlocks;
                    _BAR = breakAtRead;
                    _continue = true;
                    _AsyncRead = new Thread(new ThreadStart(this._AsyncRDTMethod));
                    _AsyncRead.IsBackground = true;
                    _AsyncRead.Start();
                }
                catch (Exception e)
                {
                    throw new System.InvalidOperationException("ReadDataFromTag(string, int, int, bool, bool): Could not start asynchronous worker thread", e);
                }
            }
            else
            {
                // avoid mis-execution by multi-access
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new System.InvalidOperationException("ReadDataFromTag(string, int, int, bool, bool): Port is busy!");
                }
                try
                {
                    // use a local variable for performance improvcements
                    switch (stringMemoryBank)
                    {
                        case "LEN":
                        case "NSI":
                        case "EPC":
                            // The same word-count rule as the list form, e.g. offset 2 with 3
                            // blocks sends "RDT EPC 0 07", and numberBlocks 0 reads the whole
                            // bank.
                            local_devicehandle.sendRequest("RDT " + (local_CNT == 1 ? "SSL " : "") + "EPC 0 " + (numberBlocks == 0 ? "0" : (offset + numberBlocks + 2).ToString("X2")));
                            break;
                        case "ACP":
                            local_devicehandle.sendRequest("RDT " + (local_CNT == 1 ? "SSL " : "") + "RES 2 2");
                            break;
                        case "KLP":
                            local_devicehandle.sendRequest("RDT " + (local_CNT == 1 ? "SSL " : "") + "RES 0 2");
                            break;
                        default:
                            local_devicehandle.sendRequest("RDT " + (local_CNT == 1 ? "SSL " : "") + stringMemoryBank + " " + offset.ToString("X2") + " " + numberBlocks.ToString("X2"));
                            break;
                    }
                    Answer ans = local_devicehandle.readAnswer();
                    // As in the synchronous inventory, a first reply ending with an OK! line is
                    // replaced by the next reply.
                    if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("OK!"))
                    {
                        ans = local_devicehandle.readAnswer();
                    }
                    for (int i = 0; i < ans.answerstrings.Count; i++)
                    {
                        // looking for responses
                        if (ans.answerstrings[i].StartsWith("IVF"))
                        {
                            if (this.DataReadInventoryCompletedEvent != null)
                            {
                                this.DataReadInventoryCompletedEvent(this, new EventArgs());
                            }
                        }
                        else if (ans.answerstrings[i].Length == 3 || ans.answerstrings[i].StartsWith("HBE"))
                        {
                            // no EPC answer but some error code answer - probably from failed access command
                            String errorMsg = _getErrorString(ans.answerstrings[i]);
                            if (_tagReporting)
                            {
                                i++;
                            }
                            if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                            {
                                i++;
                            }
                            if (errorMsg.Length > 0)
                            {
                                throw new InvalidOperationException(errorMsg);
                            }
                        }
                        else
                        {
                            RfidTag tag = new RfidTag();
                            switch (stringMemoryBank)
                            {
                                case "LEN":
                                case "NSI":
                                    // found tag 
                                    tag._EPCLength = int.Parse(ans.answerstrings[i].Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 8;
                                    // _EPCLength (set just above) is the hex byte at characters
                                    // 4–5 divided by 8 with integer division, e.g. "30" = 48 gives
                                    // 6. _NSI is characters 6–7 read as hex, and _isEPC is true
                                    // when the hex digit at character 5 is even.
                                    tag._NSI = int.Parse(ans.answerstrings[i].Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    tag._isEPC = ((byte.Parse(ans.answerstrings[i].Substring(5, 1), System.Globalization.NumberStyles.HexNumber) % 2 == 0) ? true : false);
                                    // For PC length and NSI reads, everything from character 8 on
                                    // is kept as the EPC.
                                    tag.EPC = ans.answerstrings[i].Substring(8);
                                    break;
                                case "EPC":
                                    // found tag 
                                    tag._EPCLength = int.Parse(ans.answerstrings[i].Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 8;
                                    tag._NSI = int.Parse(ans.answerstrings[i].Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    // For EPC reads, (offset + 2)·4 characters are skipped and
                                    // numberBlocks words are kept, or the rest when numberBlocks
                                    // is 0. Example: offset 0 with 6 blocks keeps characters 8 to
                                    // 31.
                                    tag._isEPC = ((byte.Parse(ans.answerstrings[i].Substring(5, 1), System.Globalization.NumberStyles.HexNumber) % 2 == 0) ? true : false);
                                    // if all was red, cut to contain only EPC
                                    tag.EPC = (numberBlocks == 0 ? ans.answerstrings[i].Substring((offset + 2) * 4) : ans.answerstrings[i].Substring((offset + 2) * 4, numberBlocks * 4));
                                    break;
                                // Passwords are the first eight characters of the line; TID and
                                // USR lines are stored unchanged.
                                case "ACP":
                                    // found tag 
                                    tag._ACP = ans.answerstrings[i].Substring(0, 8);
                                    break;
                                case "KLP":
                                    // found tag 
                                    tag._KLP = ans.answerstrings[i].Substring(0, 8);
                                    break;
                                case "TID":
                                    // found tag 
                                    tag.TagId = ans.answerstrings[i];
                                    break;
                                case "USR":
                                    // found tag 
                                    tag.UserMemory = ans.answerstrings[i];
                                    break;
                            }
                            // check whether tag reporting is enabled
                            if (_tagReporting)
                            {
                                // For EPC reads the reporting line is skipped without replacing
                                // the EPC cut from the data. For the other banks it becomes the
                                // tag's EPC.
                                i++;
                                // reader is no epc reader if reading blocks from EPC - no toplevel lengt avail.
                                if (stringMemoryBank != "EPC")
                                {
                                    tag._EPC = ans.answerstrings[i];
                                }
                            }
                            // check whether rssi measurement is enabled
                            if (_RSSI)
                            {
                                // remove rssi string - not needed in this context
                                i++;

                                tag.RSSI = int.Parse(ans.answerstrings[i]);
                            }
                            // add split string to queue
                            lock (_ReadTagQueue) { _ReadTagQueue.Enqueue(tag); }
                            if (this.DataReadEvent != null)
                            {
                                this.DataReadEvent(this, new EventArgs());
                            }
                        }
                    }
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    local_mutex.ReleaseMutex();
                    if (this.ReadDataCompletedEvent != null)
                    {
                        this.ReadDataCompletedEvent(this, new EventArgs());
                    }
                    throw new System.InvalidOperationException("ReadDataFromTag(string, int, int, bool, bool): Communication error detected", e);
                }
                finally
                {
                    try { local_mutex.ReleaseMutex(); }
                    catch { }
                    if (this.ReadDataCompletedEvent != null)
                    {
                        this.ReadDataCompletedEvent(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Identical to the other Cancel methods; it stops whatever continuous worker is running,
        /// not just reads.
        /// </summary>
        public void CancelContinuousReadData()
        {
            _continue = false;
            // wait for mutex
            if (local_mutex.WaitOne(200, false))
            {
                local_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Removes the oldest tag from _ReadTagQueue while holding the queue's own lock, because
        /// workers enqueue from their own threads. When the queue is empty, Queue's
        /// InvalidOperationException is wrapped in another one. Inventory and data reads both feed
        /// this queue.
        /// </summary>
        public RfidTag FetchNextTagRead()
        {
            try
            {
                lock (_ReadTagQueue) { return _ReadTagQueue.Dequeue(); }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("FetchNextTagRead(): Tag queue was empty", e);
            }
        }

        /// <summary>
        /// Takes the same lock the workers use, so a clear cannot interleave with an enqueue.
        /// </summary>
        public void EmptyReadTagQueue()
        {
            lock (_ReadTagQueue) { _ReadTagQueue.Clear(); }
        }

        /// <summary>
        /// Dequeues from _LockedTagQueue, which receives tags only while tag reporting is on. The
        /// empty-queue exception is wrapped the same way.
        /// </summary>
        public RfidTag FetchNextTagLocked()
        {
            try
            {
                lock (_LockedTagQueue) { return _LockedTagQueue.Dequeue(); }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("FetchNextTagLocked(): Tag queue was empty", e);
            }
        }

        public void EmptyLockedTagQueue()
        {
            lock (_LockedTagQueue) { _LockedTagQueue.Clear(); }
        }

        /// <summary>
        /// Dequeues from _KilledTagQueue, filled by the queue-filling KillTag overloads and
        /// _AsyncKILMethod when reporting is on.
        /// </summary>
        public RfidTag FetchNextTagKilled()
        {
            try
            {
                lock (_KilledTagQueue) { return _KilledTagQueue.Dequeue(); }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("FetchNextTagKilled(): Tag queue was empty", e);
            }
        }

        public void EmptyKilledTagQueue()
        {
            lock (_KilledTagQueue) { _KilledTagQueue.Clear(); }
        }

        /// <summary>
        /// Dequeues from _WrittenTagQueue, filled by the queue-filling write and _AsyncWDTMethod
        /// when reporting is on.
        /// </summary>
        public RfidTag FetchNextTagWritten()
        {
            try
            {
                lock (_WrittenTagQueue) { return _WrittenTagQueue.Dequeue(); }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("FetchNextTagWritten(): Tag queue was empty", e);
            }
        }

        public void EmptyWrittenTagQueue()
        {
            lock (_WrittenTagQueue) { _WrittenTagQueue.Clear(); }
        }

        /// <summary>
        /// Same validation as the list-returning write. The result is one WDT on the calling
        /// thread, or a continuous _AsyncWDTMethod worker when continuously is set, with results in
        /// _WrittenTagQueue and DataWrittenEvent.
        /// </summary>
        public void WriteDataOnTag(string blockToWrite, string dataToWrite, int offset, bool continuously, bool breakAtWrite)
        {
            if (blockToWrite.Length < 3)
            {
                throw new System.ArgumentNullException("blockToWrite", "WriteDataOnTag(string, string, int, bool, bool): No valid information on which block to write was passed");
            }
            if (blockToWrite.ToUpper().StartsWith("NSI") == false && blockToWrite.ToUpper().StartsWith("PCLENGTH") == false && blockToWrite.ToUpper().StartsWith("EPC") == false && blockToWrite.ToUpper().StartsWith("TID") == false && blockToWrite.ToUpper().StartsWith("USR") == false && blockToWrite.ToUpper().StartsWith("RES") == false && blockToWrite.ToUpper().StartsWith("ACP") == false && blockToWrite.ToUpper().StartsWith("KLP") == false)
            {
                // illegal string
                throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
            }
            if (dataToWrite == null)
            {
                throw new System.ArgumentNullException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): No data to write was passed");
            }
            switch (blockToWrite.ToUpper().Substring(0, 3))
            {
                case "EPC":
                case "TID":
                case "USR":
                    if (dataToWrite.Length % 4 != 0)
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write has to consist of a multiple of 4 hex digits");
                    }
                    // check for invalid characters in data to write
                    try
                    {
                        for (int i = 0; i < dataToWrite.Length / 4; i++)
                        {
                            int.Parse(dataToWrite.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write has to consist of a multiple of 4 hex digits");
                    }
                    break;
                case "ACP":
                case "KLP":
                    if (blockToWrite.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    if (dataToWrite.Length != 8)
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write as a password has to consist of 8 hex digits");
                    }
                    // check for invalid characters in data to write
                    try
                    {
                        for (int i = 0; i < dataToWrite.Length / 4; i++)
                        {
                            int.Parse(dataToWrite.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write as a password has to consist of 8 hex digits");
                    }
                    break;
                case "PCL":
                    if (dataToWrite.Length > 2)
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The PC length to write has to be a 1 or 2 digit decimal number (default is 6 words which is 96 bit)");
                    }
                    try
                    {
                        if (Int32.Parse(dataToWrite) > 31 || Int32.Parse(dataToWrite) < 0)
                        {
                            throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write has to consist of a decimal number between 0 and 31 as pclength");
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write has to consist of a decimal number between 0 and 31 as pclength");
                    }
                    break;
                case "NSI":
                    if (blockToWrite.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, ACP or KLP");
                    }
                    if (dataToWrite.Length != 3 || !(dataToWrite.StartsWith("1") || dataToWrite.StartsWith("0")))
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write as NSI has to be three hex digits of which the first one is either 0 or 1");
                    }
                    try
                    {
                        int.Parse(dataToWrite, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                        throw new System.ArgumentOutOfRangeException("dataToWrite", "WriteDataOnTag(string, string, int, bool, bool): The data string to write as NSI has to be three hex digits of which the first one is either 0 or 1");
                    }
                    break;
                default:
                    // illegal string
                    throw new System.ArgumentOutOfRangeException("blockToWrite", "WriteDataOnTag(string, string, int, bool, bool): blockToWrite has to be either NSI, PCLENGTH, EPC, TID, USR, RES, ACP or KLP");
            }
            if (continuously)
            {
                // store writing parameters in class variables (not nice, but feasible) - "optimized" version for speed (reduced checking before string had to be converted to uppercase)
                try
                {
                    // _BLK receives the upper-cased bank code, with PCL renamed LEN to match the
                    // worker's switch. The synchronous path below still sends blockToWrite as
                    // passed for EPC, USR and TID.
                    _BLK = blockToWrite.ToUpper().Substring(0, 3);
                    if (_BLK == "PCL")
                    {
                        _BLK = "LEN";
                    }
                    _OFS = offset;
                    // _DTW, _OFS and _BAR are copied by the worker when it starts, together with
                    // _BLK.
                    _DTW = dataToWrite;
                    _BAR = breakAtWrite;
                    _continue = true;
                    _AsyncRead = new Thread(new ThreadStart(this._AsyncWDTMethod));
                    _AsyncRead.IsBackground = true;
                    _AsyncRead.Start();
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    throw new System.InvalidOperationException("WriteDataOnTag(string, string, int, bool, bool): Could not start asynchronous worker thread", e);
                }
            }
            else
            {
                // avoid mis-execution by multi-access
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new System.InvalidOperationException("WriteDataOnTag(string, string, int, bool, bool): Port is busy!");
                }
                try
                {
                    switch (blockToWrite.ToUpper().Substring(0, 3))
                    {
                        case "PCL":
                            // Same command forms as the list-returning write, but without a CNR
                            // BAR prefix, so exactly one reply is parsed.
                            local_devicehandle.sendRequest("WDT " + (local_CNT == 1 ? "SSL " : "") + "LEN " + dataToWrite);
                            break;
                        case "NSI":
                            local_devicehandle.sendRequest("WDT " + (local_CNT == 1 ? "SSL " : "") + "NSI " + dataToWrite);
                            break;
                        case "ACP":
                            local_devicehandle.sendRequest("WDT " + (local_CNT == 1 ? "SSL " : "") + "RES 2 " + dataToWrite);
                            break;
                        case "KLP":
                            local_devicehandle.sendRequest("WDT " + (local_CNT == 1 ? "SSL " : "") + "RES 0 " + dataToWrite);
                            break;
                        case "EPC":
                        case "USR":
                        case "TID":
                            local_devicehandle.sendRequest("WDT " + (local_CNT == 1 ? "SSL " : "") + blockToWrite + " " + offset.ToString("X2") + " " + dataToWrite);
                            break;
                    }
                    Answer ans = local_devicehandle.readAnswer();
                    for (int i = 0; i < ans.answerstrings.Count; i++)
                    {
                        // if it's an IVF command, the 'lock succeeded' in fact was just a queue report answer
                        if (!ans.answerstrings[i].StartsWith("IVF"))
                        {
                            if (ans.answerstrings[i].StartsWith("OK!"))
                            {
                                // found a tag that mess with  
                                RfidTag tag = new RfidTag();
                                // The written value is stored in the tag field for its bank: PC
                                // length as decimal, NSI as hex, and the other banks as the text
                                // passed.
                                if (_tagReporting)
                                {
                                    // store values in tag because we are not going to receive any more information about the tag
                                    switch (blockToWrite.ToUpper().Substring(0, 3))
                                    {
                                        case "PCL":
                                            // PC length and NSI are stored as written: the PC
                                            // length in decimal, NSI in hex. The EPC line that
                                            // follows overwrites _EPC.
                                            tag._EPCLength = int.Parse(dataToWrite);
                                            break;
                                        case "NSI":
                                            tag._NSI = int.Parse(dataToWrite, System.Globalization.NumberStyles.HexNumber);
                                            break;
                                        case "ACP":
                                            tag._ACP = dataToWrite;
                                            break;
                                        case "KLP":
                                            tag._KLP = dataToWrite;
                                            break;
                                        case "EPC":
                                            tag._EPC = dataToWrite;
                                            break;
                                        case "USR":
                                            tag._USRMemory = dataToWrite;
                                            break;
                                        case "TID":
                                            tag._TagID = dataToWrite;
                                            break;
                                    }
                                    // The reporting line after OK! is then assigned to _EPC, so
                                    // for EPC writes it replaces the data that was just stored
                                    // there.
                                    i++;
                                    tag._EPC = ans.answerstrings[i];
                                }
                                if (_RSSI)
                                {
                                    i++;
                                    if (_tagReporting)
                                    {
                                        tag._RSSI = int.Parse(ans.answerstrings[i]);
                                    }
                                    else
                                    {
                                        int.Parse(ans.answerstrings[i]);
                                    }
                                }
                                if (_tagReporting)
                                {
                                    // Tags are queued only when reporting is on, but the written
                                    // event fires for every OK!.
                                    lock (_WrittenTagQueue) { _WrittenTagQueue.Enqueue(tag); }
                                }
                                if (this.DataWrittenEvent != null)
                                {
                                    this.DataWrittenEvent(this, new EventArgs());
                                }
                            }
                            else
                            {
                                // something failed
                                string errorMsg = _getErrorString(ans.answerstrings[i]);
                                if (_tagReporting)
                                {
                                    i++;
                                }
                                if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                {
                                    i++;
                                }
                                if (errorMsg.Length > 0)
                                {
                                    throw new InvalidOperationException(errorMsg);
                                }
                            }
                        }
                    }
                    // Case-sensitive check, as in the list form: only "EPC" in upper case triggers
                    // the 50 ms power cycle.
                    if (blockToWrite.StartsWith("EPC"))
                    {
                        // if tag EPC was written, we need to send a new power on
                        // command to force all tags to reload their EPC from memory
                        // into their internal cache unless protected by undocumented command ZQR
                        // first, turn off power
                        local_devicehandle.sendRequest("SRI OFF");
                        ans = local_devicehandle.readAnswer();
                        if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                        {
                            throw new InvalidOperationException("Couldn't depower tags");
                        }
                        System.Threading.Thread.Sleep(50);
                        local_devicehandle.sendRequest("SRI ON");
                        ans = local_devicehandle.readAnswer();
                        if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                        {
                            throw new InvalidOperationException("Couldn't repower tags");
                        }
                    }
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    local_mutex.ReleaseMutex();
                    if (this.WriteDataCompletedEvent != null)
                    {
                        this.WriteDataCompletedEvent(this, new EventArgs());
                    }
                    throw new System.InvalidOperationException("WriteDataOnTag(string, string, int, bool, bool): Communication error detected", e);
                }
                finally
                {
                    try { local_mutex.ReleaseMutex(); }
                    catch { }
                    if (this.WriteDataCompletedEvent != null)
                    {
                        this.WriteDataCompletedEvent(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Same shared-flag cancel as the others. Close and Dispose call this one to stop any
        /// running worker before resetting the reader.
        /// </summary>
        public void CancelContinuousWriteData()
        {
            _continue = false;
            // wait for mutex
            if (local_mutex.WaitOne(200, false))
            {
                local_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Checks that killPasswd is eight hex characters, in two four-digit groups, and stores it
        /// on the reader with SetKillPasswordToUse. It then runs KIL once on this thread or starts
        /// _AsyncKILMethod.
        /// </summary>
        public void KillTag(string killPasswd, bool continuously, bool breakAtKill)
        {
            if (killPasswd == null)
            {
                throw new System.ArgumentNullException("killPasswd", "KillTag(string, bool, bool): No kill password was passed");
            }
            if (killPasswd.Length != 8)
            {
                throw new System.ArgumentOutOfRangeException("killPasswd", "KillTag(string, bool, bool): The kill password has to consist of 8 hex characters");
            }
            // check for invalid characters in data to write
            try
            {
                for (int i = 0; i < killPasswd.Length / 4; i++)
                {
                    int.Parse(killPasswd.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch
            {
                throw new System.ArgumentOutOfRangeException("killPasswd", "KillTag(string, bool, bool): The kill password has to consist of 8 hex characters");
            }
            // store kill password
            try
            {
                // SetKillPasswordToUse takes and releases the lock itself. A busy reader or a
                // rejected password ends this call before any KIL is sent.
                SetKillPasswordToUse(killPasswd);
            }
            catch (Exception e)
            {
                throw new System.InvalidOperationException("KillTag(string, bool, bool): Communication error detected", e);
            }
            // store inventory parameters in class variables (not nice, but feasible and thread-safe)
            if (continuously)
            {
                try
                {
                    _BAR = breakAtKill;
                    _continue = true;
                    // The worker uses the password just stored on the reader; nothing else is
                    // passed to it apart from _BAR.
                    _AsyncRead = new Thread(new ThreadStart(this._AsyncKILMethod));
                    _AsyncRead.IsBackground = true;
                    _AsyncRead.Start();
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    throw new System.InvalidOperationException("KillTag(string, bool, bool): Could not start asynchronous worker thread", e);
                }
            }
            else
            {
                // avoid mis-execution by multi-access
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new System.InvalidOperationException("KillTag(string, bool, bool): Port is busy!");
                }
                try
                {
                    // Same command form as KillTag(bool) without CNR BAR, so exactly one reply is
                    // parsed.
                    local_devicehandle.sendRequest("KIL " + (local_CNT == 1 ? "SSL" : ""));
                    Answer ans = local_devicehandle.readAnswer();
                    for (int i = 0; i < ans.answerstrings.Count; i++)
                    {
                        // if it's an IVF command, the 'inventory succeeded' in fact was just a queue report answer
                        // so if that is the case - just ignore it
                        if (!ans.answerstrings[i].StartsWith("IVF"))
                        {
                            if (ans.answerstrings[i].StartsWith("OK!"))
                            {
                                // kill password reached a tag
                                RfidTag tag = new RfidTag();
                                if (_tagReporting)
                                {
                                    i++;
                                    tag._EPC = ans.answerstrings[i];
                                }
                                if (_RSSI)
                                {
                                    i++;
                                    if (_tagReporting)
                                    {
                                        tag._RSSI = int.Parse(ans.answerstrings[i]);
                                    }
                                    else
                                    {
                                        int.Parse(ans.answerstrings[i]);
                                    }
                                }
                                // As with locks and writes, tags are queued only when reporting is
                                // on.
                                if (_tagReporting)
                                {
                                    // found tag - store tag answer & remove EPC length form EPC-STRING
                                    lock (_KilledTagQueue) { _KilledTagQueue.Enqueue(tag); }
                                }
                                if (this.TagKilledEvent != null)
                                {
                                    this.TagKilledEvent(this, new EventArgs());
                                }
                            }
                            else
                            {
                                // something failed
                                string errorMsg = _getErrorString(ans.answerstrings[i]);
                                if (_tagReporting)
                                {
                                    i++;
                                }
                                if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                {
                                    i++;
                                }
                                if (errorMsg.Length > 0)
                                {
                                    throw new InvalidOperationException(errorMsg);
                                }
                            }
                        }
                    }
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    local_mutex.ReleaseMutex();
                    if (this.KillTagCompletedEvent != null)
                    {
                        this.KillTagCompletedEvent(this, new EventArgs());
                    }
                    throw new System.InvalidOperationException("KillTag(string, bool, bool): Communication error detected", e);
                }
                finally
                {
                    try { local_mutex.ReleaseMutex(); }
                    catch { }
                    if (this.KillTagCompletedEvent != null)
                    {
                        this.KillTagCompletedEvent(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Same as KillTag(string, bool, bool) without setting a password first, so the reader uses
        /// whichever kill password it currently holds.
        /// </summary>
        public void KillTag(bool continuously, bool breakAtKill)
        {
            // store inventory parameters in class variables (not nice, but feasible and thread-safe)
            if (continuously)
            {
                try
                {
                    _BAR = breakAtKill;
                    _continue = true;
                    _AsyncRead = new Thread(new ThreadStart(this._AsyncKILMethod));
                    _AsyncRead.IsBackground = true;
                    _AsyncRead.Start();
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    throw new System.InvalidOperationException("KillTag(bool, bool): Could not start asynchronous worker thread", e);
                }
            }
            else
            {
                // avoid mis-execution by multi-access
                if (!local_mutex.WaitOne(100, false))
                {
                    throw new System.InvalidOperationException("KillTag(bool, bool): Port is busy!");
                }
                try
                {
                    // The trailing space after KIL remains when local_CNT is not 1.
                    local_devicehandle.sendRequest("KIL " + (local_CNT == 1 ? "SSL" : ""));
                    Answer ans = local_devicehandle.readAnswer();
                    for (int i = 0; i < ans.answerstrings.Count; i++)
                    {
                        // if it's an IVF command, the 'inventory succeeded' in fact was just a queue report answer
                        // so if that is the case - just ignore it
                        if (!ans.answerstrings[i].StartsWith("IVF"))
                        {
                            if (ans.answerstrings[i].StartsWith("OK!"))
                            {
                                // kill password reached a tag
                                RfidTag tag = new RfidTag();
                                if (_tagReporting)
                                {
                                    i++;
                                    tag._EPC = ans.answerstrings[i];
                                }
                                if (_RSSI)
                                {
                                    i++;
                                    if (_tagReporting)
                                    {
                                        tag._RSSI = int.Parse(ans.answerstrings[i]);
                                    }
                                    else
                                    {
                                        int.Parse(ans.answerstrings[i]);
                                    }
                                }
                                if (_tagReporting)
                                {
                                    // found tag - store tag answer & remove EPC length form EPC-STRING
                                    lock (_KilledTagQueue) { _KilledTagQueue.Enqueue(tag); }
                                }
                                if (this.TagKilledEvent != null)
                                {
                                    this.TagKilledEvent(this, new EventArgs());
                                }
                            }
                            else
                            {
                                // something failed
                                string errorMsg = _getErrorString(ans.answerstrings[i]);
                                if (_tagReporting)
                                {
                                    i++;
                                }
                                if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                {
                                    i++;
                                }
                                if (errorMsg.Length > 0)
                                {
                                    throw new InvalidOperationException(errorMsg);
                                }
                            }
                        }
                    }
                }
                catch (ObjectDisposedException oe)
                {
                    // reader has been disposed - clean up port occupied flag
                    try { local_mutex.Close(); } catch { }
                    // forward exception
                    throw new System.ObjectDisposedException("Communication interface", oe);
                }
                catch (Exception e)
                {
                    local_mutex.ReleaseMutex();
                    if (this.KillTagCompletedEvent != null)
                    {
                        this.KillTagCompletedEvent(this, new EventArgs());
                    }
                    throw new System.InvalidOperationException("KillTag(bool, bool): Communication error detected", e);
                }
                finally
                {
                    try { local_mutex.ReleaseMutex(); }
                    catch { }
                    if (this.KillTagCompletedEvent != null)
                    {
                        this.KillTagCompletedEvent(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Clears the same shared _continue flag as every other Cancel method and waits up to 200
        /// ms for the lock.
        /// </summary>
        public void CancelContinuousKillTag()
        {
            _continue = false;
            // wait for mutex
            if (local_mutex.WaitOne(200, false))
            {
                local_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Asynchronous lock method - executed in own thread, reporting tags by queue
        /// </summary>
        internal void _AsyncLCKMethod()
        {
            // Makes sure BRK is sent at most once per run, however many replies arrive after the
            // cancel.
            bool brk_cmd_sent = false;

            // store method parameters in local fields - parameters could be overwritten by continous thread
            int _local_MOD = _MOD;
            // Copied before the lock wait, so later changes to _BLK, _MOD or _BAR do not affect
            // this run.
            string _local_BLK = _BLK;
            bool _local_BAR = _BAR;

            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                // The worker cannot throw to anyone. If the lock is busy after 100 ms, it reports
                // through AsynchronousExceptionEvent, raises the completed event and ends.
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Asynchronous Lock Method: Port was busy"));
                }
                if (this.TagBlockLockStateChangeCompletedEvent != null)
                {
                    this.TagBlockLockStateChangeCompletedEvent(this, new EventArgs());
                }
                return;
            }
            try
            {
                // Example: _BAR true, local_CNT 1, block "EPC", mode 1 sends "CNR BAR LCK SSL EPC
                // 1"; without BAR the reader runs until BRK.
                local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "LCK " + (local_CNT == 1 ? "SSL " : "") + _local_BLK + " " + _local_MOD);
                while (true)
                {
                    // readAnswer blocks until the next reply arrives. _continue is only checked
                    // after that, so a cancel takes effect when the reader next answers.
                    Answer ans = local_devicehandle.readAnswer();

                    // stop whole thing if break becomes active
                    if (_continue == false && brk_cmd_sent == false)
                    {
                        brk_cmd_sent = true;
                        // After BRK the loop keeps reading until a reply ends with BRA, so results
                        // still in flight are processed.
                        local_devicehandle.sendRequest("BRK");
                    }

                    // make sure something has been sent
                    if (ans.answerstrings.Count >= 1)
                    {
                        for (int i = 0; i < ans.answerstrings.Count; i++)
                        {
                            // break break command/ last read command
                            if (ans.answerstrings[i].StartsWith("BRA"))
                            {
                                // Parsing of this reply stops at BRA, and any later lines in the
                                // same reply are ignored.
                                break;
                            }
                            // queue-command IVF (old firmware returned NIV)
                            if (!ans.answerstrings[i].StartsWith("IVF"))
                            {
                                if (ans.answerstrings[i].StartsWith("OK!"))
                                {
                                    // found a tag that mess with  
                                    RfidTag tag = new RfidTag();
                                    if (_tagReporting)
                                    {
                                        i++;
                                        tag._EPC = ans.answerstrings[i];
                                    }
                                    if (_RSSI)
                                    {
                                        i++;
                                        if (_tagReporting)
                                        {
                                            tag._RSSI = int.Parse(ans.answerstrings[i]);
                                        }
                                        else
                                        {
                                            int.Parse(ans.answerstrings[i]);
                                        }
                                    }
                                    if (_tagReporting)
                                    {
                                        lock (_LockedTagQueue) { _LockedTagQueue.Enqueue(tag); }
                                    }
                                    if (this.TagBlockLockStateChangedEvent != null)
                                    {
                                        this.TagBlockLockStateChangedEvent(this, new EventArgs());
                                    }
                                }
                                else
                                {
                                    // something failed
                                    string errorMsg = _getErrorString(ans.answerstrings[i]);
                                    if (_tagReporting)
                                    {
                                        i++;
                                    }
                                    if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                    {
                                        i++;
                                    }
                                    if (errorMsg.Length > 0)
                                    {
                                        // Reader error codes are passed to the event and the loop
                                        // goes on; codes _getErrorString does not know are dropped
                                        // without a report.
                                        if (this.AsynchronousExceptionEvent != null)
                                        {
                                            this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(errorMsg));
                                        }
                                    }
                                }
                            }
                        }
                        // break and shut up when we reach this point
                        if (ans.answerstrings[ans.answerstrings.Count - 1].StartsWith("BRA"))
                        {
                            // Only a BRA in the last line of a reply ends the thread. A BRA
                            // earlier in the reply just stops parsing that reply.
                            break;
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // report exception and exit
                if (this.AsynchronousExceptionEvent != null)
                {
                    // The mutex was closed just above, so the release in finally fails silently
                    // and every later call on this reader fails on WaitOne.
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Communication interface lost"));
                }
                return;
            }
            catch (Exception e)
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(
                        "Asynchronous Lock Method: Communication error detected - exception received: " + e.Message));
                }
                return;
            }
            finally
            {
                // Runs after the returns in the catch blocks as well, so the completed event fires
                // on every exit.
                try { local_mutex.ReleaseMutex(); }
                catch { }
                if (this.TagBlockLockStateChangeCompletedEvent != null)
                {
                    this.TagBlockLockStateChangeCompletedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Asynchronous inventory method - executed in own thread, reporting tags by queue
        /// </summary>
        internal void _AsyncINVMethod()
        {
            // Inventory worker started by EPCRead(bool, bool). It follows the same BRK-once and
            // stop-at-BRA scheme as the lock worker, with tags going to _ReadTagQueue.
            bool brk_cmd_sent = false;

            // store method parameters in local fields - parameters could be overwritten by continous thread
            bool _local_BAR = _BAR;

            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Asynchronous Inventory Method: Port was busy"));
                }
                if (this.EPCReadCompletedEvent != null)
                {
                    this.EPCReadCompletedEvent(this, new EventArgs());
                }
                return;
            }
            try
            {
                // Example: _BAR false and local_CNT 32 sends "CNR INV"; with _BAR true and
                // local_CNT 1 it sends "CNR BAR INV SSL".
                local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "INV" + (local_CNT == 1 ? " SSL" : ""));
                while (true)
                {
                    Answer ans = local_devicehandle.readAnswer();
                    // This runs for every reply in the loop: any reply whose last line contains
                    // OK! is replaced by the next one before being looked at.
                    if (ans.answerstrings[ans.answerstrings.Count - 1].Contains("OK!"))
                    {
                        ans = local_devicehandle.readAnswer();
                    }

                    // stop whole thing if break becomes active
                    if (_continue == false && brk_cmd_sent == false)
                    {
                        brk_cmd_sent = true;
                        local_devicehandle.sendRequest("BRK");
                    }

                    // make sure something has been sent
                    if (ans.answerstrings.Count >= 1)
                    {
                        for (int i = 0; i < ans.answerstrings.Count; i++)
                        {
                            // break break command/ last read command
                            if (ans.answerstrings[i].StartsWith("BRA"))
                            {
                                break;
                            }
                            // looking for responses
                            if (ans.answerstrings[i].StartsWith("IVF"))
                            {
                                // Each IVF line raises the inventory-completed event while the run
                                // continues.
                                if (this.EPCReadInventoryCompletedEvent != null)
                                {
                                    this.EPCReadInventoryCompletedEvent(this, new EventArgs());
                                }
                            }
                            else if (ans.answerstrings[i].Length == 3 || ans.answerstrings[i].StartsWith("HBE"))
                            {
                                // no EPC answer but some error code answer - probably from failed access command
                                String errorMsg = _getErrorString(ans.answerstrings[i]);
                                if (_tagReporting)
                                {
                                    i++;
                                }
                                if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                {
                                    i++;
                                }
                                if (errorMsg.Length > 0)
                                {
                                    if (this.AsynchronousExceptionEvent != null)
                                    {
                                        this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(errorMsg));
                                    }
                                }
                            }
                            else
                            {
                                RfidTag tag = new RfidTag();
                                // found tag - store tag answer & remove EPC length form EPC-STRING
                                tag._EPC = ans.answerstrings[i];
                                // check whether tag reporting is enabled
                                if (_tagReporting)
                                {
                                    // remove value which was sent - not needed in this context
                                    i++;
                                }
                                // check whether rssi measurement is enabled
                                if (_RSSI)
                                {
                                    // remove rssi string - not needed in this context
                                    i++;
                                    // A non-numeric RSSI line throws. The catch below then reports
                                    // it and ends the whole run, not just this tag.
                                    tag._RSSI = int.Parse(ans.answerstrings[i]);
                                }
                                // add split string to queue
                                lock (_ReadTagQueue) { _ReadTagQueue.Enqueue(tag); }
                                if (this.EPCReadEvent != null)
                                {
                                    this.EPCReadEvent(this, new EventArgs());
                                }
                            }
                        }
                        // break and shut up when we reach this point
                        if (ans.answerstrings[ans.answerstrings.Count - 1].StartsWith("BRA"))
                        {
                            break;
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // report exception and exit
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Communication interface lost"));
                }
                return;
            }
            catch (Exception e)
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(
                        "Asynchronous Inventory Method: Communication error detected - exception received: " + e.Message));
                }
                return;
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
                if (this.EPCReadCompletedEvent != null)
                {
                    this.EPCReadCompletedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Asynchronous reading method - executed in own thread, reporting tags by queue
        /// </summary>
        internal void _AsyncRDTMethod()
        {
            // Data-read worker started by ReadDataFromTag(string, int, int, bool, bool). It builds
            // the same RDT command as the synchronous path, with CNR and optional BAR in front,
            // and parses each reply into RfidTag objects in _ReadTagQueue.
            bool brk_cmd_sent = false;

            // store method parameters in local fields - parameters could be overwritten by continous thread
            bool _local_BAR = _BAR;

            // The bank code comes from _MBLK, and offset and block count from _OFS and _NBK, all
            // copied before the lock wait.
            string _local_BLK = _MBLK;
            int _local_OFS = _OFS;
            int _local_NBK = _NBK;

            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Asynchronous Reading Method: Port was busy"));
                }
                if (this.ReadDataCompletedEvent != null)
                {
                    this.ReadDataCompletedEvent(this, new EventArgs());
                }
                return;
            }
            try
            {
                switch (_local_BLK)
                {
                    case "LEN":
                    case "NSI":
                    case "EPC":
                        // Example: _BAR true, local_CNT 32, offset 0, 6 blocks sends "CNR BAR RDT
                        // EPC 0 08".
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + "EPC 0 " + (_local_NBK == 0 ? "0" : (_local_OFS + _local_NBK + 2).ToString("X2")));
                        break;
                    case "ACP":
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + "RES 2 2");
                        break;
                    case "KLP":
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + "RES 0 2");
                        break;
                    default:
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "RDT " + (local_CNT == 1 ? "SSL " : "") + _local_BLK + " " + _local_OFS.ToString("X2") + " " + _local_NBK.ToString("X2"));
                        break;
                }
                while (true)
                {
                    Answer ans = local_devicehandle.readAnswer();

                    // stop whole thing if break becomes active
                    if (_continue == false && brk_cmd_sent == false)
                    {
                        brk_cmd_sent = true;
                        local_devicehandle.sendRequest("BRK");
                    }

                    // make sure something has been sent
                    if (ans.answerstrings.Count >= 1)
                    {
                        for (int i = 0; i < ans.answerstrings.Count; i++)
                        {
                            // break break command/ last read command
                            if (ans.answerstrings[i].StartsWith("BRA"))
                            {
                                break;
                            }
                            // looking for responses
                            if (ans.answerstrings[i].StartsWith("IVF"))
                            {
                                if (this.DataReadInventoryCompletedEvent != null)
                                {
                                    this.DataReadInventoryCompletedEvent(this, new EventArgs());
                                }
                            }
                            else if (ans.answerstrings[i].Length == 3 || ans.answerstrings[i].StartsWith("HBE"))
                            {
                                // no EPC answer but some error code answer - probably from failed access command
                                String errorMsg = _getErrorString(ans.answerstrings[i]);
                                if (_tagReporting)
                                {
                                    i++;
                                }
                                if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                {
                                    i++;
                                }
                                if (errorMsg.Length > 0)
                                {
                                    if (this.AsynchronousExceptionEvent != null)
                                    {
                                        this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(errorMsg));
                                    }
                                }
                            }
                            else
                            {
                                RfidTag tag = new RfidTag();
                                switch (_local_BLK)
                                {
                                    case "LEN":
                                    case "NSI":
                                        // found tag 
                                        tag._EPCLength = int.Parse(ans.answerstrings[i].Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 8;
                                        tag._NSI = int.Parse(ans.answerstrings[i].Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                        // The same header decoding as the synchronous read: hex
                                        // byte 4–5 divided by 8 for _EPCLength, hex 6–7 for _NSI,
                                        // and an even digit at 5 for _isEPC.
                                        tag._isEPC = ((byte.Parse(ans.answerstrings[i].Substring(5, 1), System.Globalization.NumberStyles.HexNumber) % 2 == 0) ? true : false);
                                        tag.EPC = ans.answerstrings[i].Substring(8);
                                        break;
                                    case "EPC":
                                        // found tag 
                                        tag._EPCLength = int.Parse(ans.answerstrings[i].Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 8;
                                        tag._NSI = int.Parse(ans.answerstrings[i].Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                        tag._isEPC = ((byte.Parse(ans.answerstrings[i].Substring(5, 1), System.Globalization.NumberStyles.HexNumber) % 2 == 0) ? true : false);
                                        // if all was red, cut to contain only EPC
                                        tag.EPC = (_local_NBK == 0 ? ans.answerstrings[i].Substring((_local_OFS + 2) * 4) : ans.answerstrings[i].Substring((_local_OFS + 2) * 4, _local_NBK * 4));
                                        break;
                                    case "ACP":
                                        // found tag 
                                        tag._ACP = ans.answerstrings[i].Substring(0, 8);
                                        break;
                                    case "KLP":
                                        // found tag 
                                        tag._KLP = ans.answerstrings[i].Substring(0, 8);
                                        break;
                                    case "TID":
                                        // found tag 
                                        tag.TagId = ans.answerstrings[i];
                                        break;
                                    case "USR":
                                        // found tag 
                                        tag.UserMemory = ans.answerstrings[i];
                                        break;
                                }
                                // check whether tag reporting is enabled
                                if (_tagReporting)
                                {
                                    i++;
                                    // reader is no epc reader if reading blocks from EPC - no toplevel length avail.
                                    if (_local_BLK != "EPC")
                                    {
                                        // For non-EPC banks the reporting line becomes the tag's
                                        // EPC; EPC reads keep the cut data.
                                        tag._EPC = ans.answerstrings[i];
                                    }
                                }
                                // check whether rssi measurement is enabled
                                if (_RSSI)
                                {
                                    // remove rssi string - not needed in this context
                                    i++;

                                    tag.RSSI = int.Parse(ans.answerstrings[i]);
                                }
                                // add split string to queue
                                lock (_ReadTagQueue) { _ReadTagQueue.Enqueue(tag); }
                                if (this.DataReadEvent != null)
                                {
                                    this.DataReadEvent(this, new EventArgs());
                                }
                            }
                        }
                        // break and shut up when we reach this point
                        if (ans.answerstrings[ans.answerstrings.Count - 1].StartsWith("BRA"))
                        {
                            break;
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // report exception and exit
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Communication interface lost"));
                }
                return;
            }
            catch (Exception e)
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(
                        "Asynchronous Reading Method: Communication error detected - exception received: " + e.Message));
                }
                return;
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
                if (this.ReadDataCompletedEvent != null)
                {
                    this.ReadDataCompletedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Asynchronous writing method - executed in own thread, reporting tags by queue
        /// </summary>
        internal void _AsyncWDTMethod()
        {
            // Write worker started by WriteDataOnTag(string, string, int, bool, bool). Most banks
            // run one continuous CNR WDT that is stopped with BRK. EPC writes are instead repeated
            // by this loop, one WDT and power cycle per round.
            bool brk_cmd_sent = false;

            // store method parameters in local fields - parameters could be overwritten by continous thread
            string _local_BLK = _BLK;
            // Copied before the lock wait, so another call changing _DTW or _OFS does not alter
            // the data this run writes.
            string _local_DTW = _DTW;
            int _local_OFS = _OFS;
            bool _local_BAR = _BAR;

            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Asynchronous Writing Method: Port was busy"));
                }
                if (this.WriteDataCompletedEvent != null)
                {
                    this.WriteDataCompletedEvent(this, new EventArgs());
                }
                return;
            }
            try
            {
                // use a local variable for performance improvcements
                switch (_local_BLK)
                {
                    case "LEN":
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "LEN " + _local_DTW);
                        break;
                    case "NSI":
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "NSI " + _local_DTW);
                        break;
                    case "ACP":
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "RES 2 " + _local_DTW);
                        break;
                    case "KLP":
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + "RES 0 " + _local_DTW);
                        break;
                    case "EPC":
                        // The EPC write has no CNR prefix and ignores _BAR. The loop below sends
                        // the same WDT again after each power cycle.
                        local_devicehandle.sendRequest("WDT " + (local_CNT == 1 ? "SSL " : "") + "EPC " + _local_OFS.ToString("X2") + " " + _local_DTW);
                        break;
                    case "USR":
                    case "TID":
                        local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "WDT " + (local_CNT == 1 ? "SSL " : "") + _local_BLK + " " + _local_OFS.ToString("X2") + " " + _local_DTW);
                        break;
                }
                while (true)
                {
                    Answer ans = local_devicehandle.readAnswer();

                    // stop whole thing if break becomes active - don't stop context when writing epc
                    if (_continue == false && brk_cmd_sent == false && !(_local_BLK.StartsWith("EPC")))
                    {
                        // No BRK is sent for EPC writes, since they stop after the current round
                        // once _continue is false.
                        brk_cmd_sent = true;
                        // BRK goes out through the raw send with a carriage return here, where the
                        // other workers use sendRequest.
                        local_devicehandle.send("BRK\r");
                    }

                    // make sure something has been sent
                    if (ans.answerstrings.Count >= 1)
                    {
                        for (int i = 0; i < ans.answerstrings.Count; i++)
                        {
                            // break break command/ last read command
                            if (ans.answerstrings[i].StartsWith("BRA"))
                            {
                                break;
                            }
                            // looking for responses
                            if (!ans.answerstrings[i].StartsWith("IVF"))
                            {
                                if (ans.answerstrings[i].StartsWith("OK!"))
                                {
                                    // found a tag that was written
                                    RfidTag tag = new RfidTag();
                                    if (_tagReporting)
                                    {
                                        // store values in tag because we are not going to receive any more information about the tag
                                        switch (_local_BLK.ToUpper().Substring(0, 3))
                                        {
                                            case "LEN":
                                                // The written data is stored in the matching tag
                                                // field, and the reporting line then assigned to
                                                // _EPC replaces it for EPC writes.
                                                tag._EPCLength = int.Parse(_local_DTW);
                                                break;
                                            case "NSI":
                                                tag._NSI = int.Parse(_local_DTW, System.Globalization.NumberStyles.HexNumber);
                                                break;
                                            case "ACP":
                                                tag._ACP = _local_DTW;
                                                break;
                                            case "KLP":
                                                tag._KLP = _local_DTW;
                                                break;
                                            case "EPC":
                                                tag._EPC = _local_DTW;
                                                break;
                                            case "USR":
                                                tag._USRMemory = _local_DTW;
                                                break;
                                            case "TID":
                                                tag._TagID = _local_DTW;
                                                break;
                                        }
                                        i++;

                                        tag._EPC = ans.answerstrings[i];
                                    }
                                    if (_RSSI)
                                    {
                                        i++;
                                        if (_tagReporting)
                                        {
                                            tag._RSSI = int.Parse(ans.answerstrings[i]);
                                        }
                                        else
                                        {
                                            int.Parse(ans.answerstrings[i]);
                                        }
                                    }
                                    if (_tagReporting)
                                    {
                                        lock (_WrittenTagQueue) { _WrittenTagQueue.Enqueue(tag); }
                                    }
                                    if (this.DataWrittenEvent != null)
                                    {
                                        this.DataWrittenEvent(this, new EventArgs());
                                    }
                                }
                                else
                                {
                                    // something failed
                                    string errorMsg = _getErrorString(ans.answerstrings[i]);
                                    if (_tagReporting)
                                    {
                                        i++;
                                    }
                                    if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                    {
                                        i++;
                                    }
                                    if (errorMsg.Length > 0)
                                    {
                                        if (this.AsynchronousExceptionEvent != null)
                                        {
                                            this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(errorMsg));
                                        }
                                    }
                                }
                            }
                        }
                        // For EPC, every reply leads to SRI OFF, a 50 ms pause and SRI ON. A
                        // failed step is reported through the event and the loop carries on.
                        if (_local_BLK.StartsWith("EPC"))
                        {
                            // if tag EPC was written, we need to send a new power on
                            // command to force all tags to reload their EPC from memory
                            // into their internal cache unless protected by undocumented command ZQR
                            // first, turn off power
                            local_devicehandle.sendRequest("SRI OFF");
                            ans = local_devicehandle.readAnswer();
                            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                            {
                                if (this.AsynchronousExceptionEvent != null)
                                {
                                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Couldn't depower tags!"));
                                }
                            }
                            System.Threading.Thread.Sleep(50);
                            local_devicehandle.sendRequest("SRI ON");
                            ans = local_devicehandle.readAnswer();
                            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                            {
                                if (this.AsynchronousExceptionEvent != null)
                                {
                                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Couldn't repower tags!"));
                                }
                            }
                            // check whether we are supposed to continue asynchronously
                            if (_continue == false)
                            {
                                // EPC writes end only here, after a full write and power cycle,
                                // once _continue is false. Otherwise the same WDT is sent again
                                // for the next round.
                                break;
                            }
                            local_devicehandle.sendRequest("WDT " + (local_CNT == 1 ? "SSL " : "") + "EPC " + _local_OFS.ToString("X2") + " " + _local_DTW);
                        }
                        // break and shut up when we reach this point
                        if (ans.answerstrings[ans.answerstrings.Count - 1].StartsWith("BRA"))
                        {
                            // For EPC, ans now holds the SRI ON reply, so this BRA test looks at
                            // that reply rather than at the write reply.
                            break;
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // report exception and exit
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Communication interface lost"));
                }
                return;
            }
            catch (Exception e)
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(
                        "Asynchronous Writing Method: Communication error detected - exception received: " + e.Message));
                }
                return;
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
                if (this.WriteDataCompletedEvent != null)
                {
                    this.WriteDataCompletedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Asynchronous killing method - executed in own thread, reporting tags by queue
        /// </summary>
        internal void _AsyncKILMethod()
        {
            // Kill worker started by either queue-filling KillTag overload. It sends one CNR KIL,
            // with BAR when requested, and reads until a reply ends with BRA.
            bool brk_cmd_sent = false;

            // store method parameters in local fields - parameters could be overwritten by continous thread
            bool _local_BAR = _BAR;

            // avoid mis-execution by multi-access
            if (!local_mutex.WaitOne(100, false))
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Asynchronous Tag Kill Method: Port was busy"));
                }
                if (this.KillTagCompletedEvent != null)
                {
                    this.KillTagCompletedEvent(this, new EventArgs());
                }
                return;
            }
            try
            {
                // Example: _BAR true and local_CNT 1 sends "CNR BAR KIL SSL".
                local_devicehandle.sendRequest("CNR " + (_local_BAR ? "BAR " : "") + "KIL " + (local_CNT == 1 ? "SSL" : ""));
                while (true)
                {
                    Answer ans = local_devicehandle.readAnswer();

                    // make sure something has been sent
                    if (ans.answerstrings.Count >= 1)
                    {
                        // stop whole thing if break becomes active
                        if (_continue == false && brk_cmd_sent == false)
                        {
                            // Unlike the other workers, BRK is only sent in response to a reply
                            // that has at least one line.
                            brk_cmd_sent = true;
                            local_devicehandle.sendRequest("BRK");
                        }

                        // The last line of each reply is never parsed in this loop; only the BRA
                        // test after the loop looks at it.
                        for (int i = 0; i < ans.answerstrings.Count - 1; i++)
                        {
                            // break break command/ last read command
                            if (ans.answerstrings[i].StartsWith("BRA"))
                            {
                                break;
                            }
                            // looking for responses
                            if (!ans.answerstrings[i].StartsWith("IVF"))
                            {
                                if (ans.answerstrings[i].StartsWith("OK!"))
                                {
                                    // kill password reached a tag
                                    RfidTag tag = new RfidTag();
                                    if (_tagReporting)
                                    {
                                        i++;
                                        tag._EPC = ans.answerstrings[i];
                                    }
                                    if (_RSSI)
                                    {
                                        i++;
                                        if (_tagReporting)
                                        {
                                            tag._RSSI = int.Parse(ans.answerstrings[i]);
                                        }
                                        else
                                        {
                                            int.Parse(ans.answerstrings[i]);
                                        }
                                    }
                                    if (_tagReporting)
                                    {
                                        // found tag - store tag answer & remove EPC length form EPC-STRING
                                        lock (_KilledTagQueue) { _KilledTagQueue.Enqueue(tag); }
                                    }
                                    if (this.TagKilledEvent != null)
                                    {
                                        this.TagKilledEvent(this, new EventArgs());
                                    }
                                }
                                else
                                {
                                    // something failed
                                    string errorMsg = _getErrorString(ans.answerstrings[i]);
                                    if (_tagReporting)
                                    {
                                        i++;
                                    }
                                    if (i + 1 < ans.answerstrings.Count && ans.answerstrings[i + 1].StartsWith("-"))
                                    {
                                        i++;
                                    }
                                    if (errorMsg.Length > 0)
                                    {
                                        if (this.AsynchronousExceptionEvent != null)
                                        {
                                            this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(errorMsg));
                                        }
                                    }
                                }
                            }
                        }
                        // break and shut up when we reach this point
                        if (ans.answerstrings[ans.answerstrings.Count - 1].StartsWith("BRA"))
                        {
                            break;
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // reader has been disposed - clean up port occupied flag
                try { local_mutex.Close(); } catch { }
                // report exception and exit
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs("Communication interface lost"));
                }
                return;
            }
            catch (Exception e)
            {
                if (this.AsynchronousExceptionEvent != null)
                {
                    this.AsynchronousExceptionEvent(this, new AsyncExceptionEventArgs(
                        "Asynchronous Tag Kill Method: Communication error detected - exception received: " + e.Message));
                }
                return;
            }
            finally
            {
                try { local_mutex.ReleaseMutex(); }
                catch { }
                if (this.KillTagCompletedEvent != null)
                {
                    this.KillTagCompletedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Configures the reader after the connection has been opened and reads its basic settings
        /// </summary>
        internal void _StartupSequence()
        {
            // turn on CRC checking
            local_devicehandle.send("CON\r");
            // The CON command was sent through the raw send, and its reply is read with the raw
            // read. It must begin with the exact text "OK! 9356". From EOF on, every command uses
            // sendRequest and readAnswer.
            if (!local_devicehandle.read().StartsWith("OK! 9356"))
            {
                throw new InvalidOperationException("Couldn't turn on CRC checking between reader and computer!");
            }
            // turn on end of frame reporting
            local_devicehandle.sendRequest("EOF");
            Answer ans;
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't turn on EOF character reporting", e);
            }
            // The EOF command must be confirmed by a single OK! line, or startup stops here.
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't turn on EOF character reporting");
            }
            // read serial number
            local_devicehandle.sendRequest("RSN");
            try
            {
                ans = local_devicehandle.readAnswer();
                if (ans.answerstrings.Count != 1)
                {
                    throw new InvalidOperationException("Couldn't read serial number of reader");
                }
                try
                {
                    // The reply counts as a serial number only if its first character is a digit.
                    // Otherwise the inner catch swallows the error and local_serialNumber keeps
                    // its previous value.
                    int.Parse(ans.answerstrings[0].Substring(0, 1));
                    local_serialNumber = ans.answerstrings[0];
                }
                catch { }
            }
            catch
            {
                // Reached when the reply could not be read or had other than one line.
                local_serialNumber = "Unknown";
            }
            // read hardware revision
            local_devicehandle.sendRequest("RHR");
            try
            {
                ans = local_devicehandle.readAnswer();
                if (ans.answerstrings.Count != 1)
                {
                    throw new InvalidOperationException("Couldn't read hardware revision of reader");
                }
                try
                {
                    int.Parse(ans.answerstrings[0].Substring(0, 1));
                    // Example: an RHR reply "0102" becomes "01.02". A reply shorter than four
                    // characters throws, and the version becomes "Unknown".
                    local_hardwareversion = ans.answerstrings[0].Substring(0, 2) + "." + ans.answerstrings[0].Substring(2, 2);
                }
                catch
                {
                    local_hardwareversion = "Unknown";
                }
            }
            catch
            {
                local_hardwareversion = "Unknown";
            }
            // set radio frequency standard
            local_devicehandle.sendRequest("MOD STD " + (local_RFStandard == RFStandards.ETSI ? "ETSI" : (local_RFStandard == RFStandards.ISR ? "ISR" : "FCC")));
            // The MOD STD command sent above names ETSI or ISR for those two values, and FCC for
            // any other value of local_RFStandard.
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't set radio frequency standard!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't set radio frequency standard!");
            }
            // set Q value from expected tag count
            local_devicehandle.sendRequest("SQV " + (1 + (int)Math.Round(Math.Log(local_CNT) / Math.Log(2))).ToString());
            // The SQV command above rounds the base-2 logarithm of local_CNT and adds one: the
            // default 32 gives "SQV 6" and 24 gives 1 + 5 = 6, whereas SetExpectedTagCount would
            // send 5 for 24.
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't set Q value!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't set Q value!");
            }
            // set verbosity level
            local_devicehandle.sendRequest("VBL 1");
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't set verbosity level!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't set verbosity level!");
            }
            // turn on EPC reporting
            local_devicehandle.sendRequest("SET EPC ON");
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't turn on EPC reporting!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't turn on EPC reporting!");
            }
            // Set only after the reader confirms SET EPC ON, so parsing starts out expecting an
            // EPC line after each result.
            _tagReporting = true;
            // turn on RSSI reporting if supported
            local_devicehandle.sendRequest("SET TRS ON");
            try
            {
                ans = local_devicehandle.readAnswer();
                if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
                {
                    throw new InvalidOperationException("Couldn't activate RSSI reporting!");
                }
                _RSSI = true;
            }
            catch (Exception e)
            {
                // Only an exception whose message contains NOS is tolerated, and _RSSI stays
                // false. The InvalidOperationException thrown inside the try for a non-OK reply
                // does not contain NOS, so it is rewrapped and stops startup.
                if (e.Message.Contains("NOS"))
                {
                    _RSSI = false;
                }
                else
                {
                    throw new InvalidOperationException("Couldn't activate RSSI reporting!", e);
                }
            }
            // turn on RF power
            local_devicehandle.sendRequest("SRI ON");
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't turn on RF power!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't turn on RF power!");
            }
            // set power save mode
            local_devicehandle.sendRequest("SRI SPM " + (local_RF_Flag ? "OFF" : "ON"));
            // The SRI SPM command above uses the inverse of local_RF_Flag, so with the default
            // false it sends "SRI SPM ON".
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                // When this parser error is tolerated, ans still holds the one-line OK! reply to
                // SRI ON, so the check below passes.
                if (!e.Message.StartsWith("Parser error detected - if using direct mode please check string sent, otherwise contact support. Error message: NOS"))
                {
                    throw new InvalidOperationException("Couldn't turn off power save mode!", e);
                }
            }
            if (ans.answerstrings.Count != 1
                || (!ans.answerstrings[0].StartsWith("OK!")
                    && !ans.answerstrings[0].StartsWith("NOS")))
            {
                throw new InvalidOperationException("Couldn't set power save mode!");
            }
            // read current power setting
            local_devicehandle.sendRequest("CFG PRP 0");
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't read reader settings at startup", e);
            }
            // The first line is used without a count check, so an empty reply makes the indexer
            // throw outside any try.
            if (!ans.answerstrings[0].StartsWith("OK!"))
            {
                throw new InvalidOperationException("Couldn't read reader settings at startup");
            }
            for (int i = 1; i < ans.answerstrings.Count; i++)
            {
                if (ans.answerstrings[i].StartsWith("PWR"))
                {
                    // Only the first line starting with PWR is used, e.g. "PWR 12" gives 12. If no
                    // such line comes, the current power keeps its field default.
                    local_PowerSet = int.Parse(ans.answerstrings[i].Substring(3).Trim());
                    break;
                }
            }
            // determine maximum power
            local_devicehandle.sendRequest("CFG PWR MAX 0");
            // The reader is switched to maximum power and the value is read back with CFG PRP 0.
            // The same is done for minimum below, and the power read first is restored at the end.
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't check max power!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't check max power!");
            }
            // Re-reads the settings so the PWR line now shows the maximum just applied.
            local_devicehandle.sendRequest("CFG PRP 0");
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't read maximum RF Power level!", e);
            }
            if (!ans.answerstrings[0].StartsWith("OK!"))
            {
                throw new InvalidOperationException("Couldn't read maximum RF Power level!");
            }
            for (int i = 1; i < ans.answerstrings.Count; i++)
            {
                if (ans.answerstrings[i].StartsWith("PWR"))
                {
                    local_MaxPower = int.Parse(ans.answerstrings[i].Substring(3).Trim());
                    break;
                }
            }
            // determine minimum power
            local_devicehandle.sendRequest("CFG PWR MIN 0");
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't check min power!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't check min power!");
            }
            // Re-reads the settings so the PWR line now shows the minimum just applied.
            local_devicehandle.sendRequest("CFG PRP 0");
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't read minimum RF Power level!", e);
            }
            if (!ans.answerstrings[0].StartsWith("OK!"))
            {
                throw new InvalidOperationException("Couldn't read minimum RF Power level!");
            }
            for (int i = 1; i < ans.answerstrings.Count; i++)
            {
                if (ans.answerstrings[i].StartsWith("PWR"))
                {
                    local_MinPower = int.Parse(ans.answerstrings[i].Substring(3).Trim());
                    break;
                }
            }
            // restore the power setting read at the beginning
            local_devicehandle.sendRequest("CFG PWR " + local_PowerSet + " 0");
            // Writes back the power read at the start; without this step the reader would stay at
            // the minimum level set above.
            try
            {
                ans = local_devicehandle.readAnswer();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Couldn't set power level!", e);
            }
            if (ans.answerstrings.Count != 1 || (!ans.answerstrings[0].StartsWith("OK!")))
            {
                throw new InvalidOperationException("Couldn't set power level!");
            }
        }

        /// <summary>
        /// Translates an error code reported by the reader into a readable message
        /// </summary>
        internal string _getErrorString(string toParse)
        {
            string errorMsg = "";
            // Three characters are required; a shorter string throws ArgumentOutOfRangeException
            // here, which callers' catch blocks wrap.
            switch (toParse.Substring(0, 3))
            {
                case "ACE":
                    errorMsg = "An access error occurred - wrong password?";
                    break;
                case "FLE":
                    errorMsg = "The fifo containes too much data - data might be corrputed. Try reading less data at once";
                    break;
                case "HBE":
                    // For HBE the code after position 4 is matched exactly, e.g. "HBE 04" yields
                    // "04" and the locked-memory message.
                    if (toParse.Length > 4)
                    {
                        switch (toParse.Substring(4))
                        {
                            case "03":
                                errorMsg = "Memory location does not exist or PC value not supported by tag";
                                break;
                            case "04":
                                errorMsg = "Memory of tag was locked";
                                break;
                            case "0B":
                                errorMsg = "Tag doesn't have enough power to perform command";
                                break;
                            case "00":
                            case "0F":
                            default:
                                errorMsg = "Unknown tag error occurred - does tag support command?";
                                break;
                        }
                    }
                    else
                    {
                        // A bare "HBE", or HBE plus one character, has no code to look up.
                        errorMsg = "Tag error without error code occurred - does tag support command?";
                    }
                    break;
                case "RDL":
                    errorMsg = "Data read was too long - please restrict expected data of answer string to 120 chars";
                    break;
                case "TCE":
                    errorMsg = "Tag communication error encountered";
                    break;
                case "TMT":
                    errorMsg = "Too many tags encountered";
                    break;
            }
            // Codes not listed return "". Every caller throws or reports only when the message is
            // non-empty, so unknown codes are skipped.
            return errorMsg;
        }

        /// <summary>
        /// Computes the CRC-16 checksum of a string as four hex digits
        /// </summary>
        internal static string _computeCRC(string _tocompute)
        {
            // Null is rejected with ArgumentNullException; _checkCRC passes substrings and so
            // never sends null.
            if (_tocompute == null)
            {
                throw new ArgumentNullException("_tocompute", "The string passed to the CRC computation function was null");
            }
            // The checksum covers the UTF-8 bytes of the string, so a non-ASCII character
            // contributes more than one byte.
            byte[] data = Encoding.UTF8.GetBytes(_tocompute);
            // The register starts at 0xFFFF, and each byte is XORed into its low byte before eight
            // single-bit shifts.
            ushort crc = 0xFFFF;
            for (int i = 0; i < data.Length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    // The bits are processed least significant first: the register shifts right,
                    // and the constant 0x8408 is XORed in whenever the bit shifted out was 1.
                    if ((crc & 1) == 0)
                    {
                        crc >>= 1;
                    }
                    else
                    {
                        crc = (ushort)((crc >> 1) ^ 0x8408);
                    }
                }
            }
            // The result is four upper-case hex digits with leading zeros, e.g. 0x0A1F becomes
            // "0A1F". There is no final XOR.
            return crc.ToString("X4");
        }

        /// <summary>
        /// Checks whether the last four characters of a string are its valid CRC
        /// </summary>
        internal static bool _checkCRC(string tocheck)
        {
            // Strings too short to hold four checksum characters fail without an exception.
            if (tocheck.Length < 4)
            {
                return false;
            }
            // A string passes when its last four characters equal the CRC of everything before
            // them. The comparison is case-sensitive, so a checksum written in lower-case hex does
            // not match.
            return tocheck.Substring(tocheck.Length - 4, 4) == _computeCRC(tocheck.Substring(0, tocheck.Length - 4));
        }




        //
        // protected variables
        //

        
        protected internal String local_COMPort = "";
        
        /// <summary>
        /// An address string longer than two characters makes IsIPBased true.
        /// </summary>
        protected internal String local_IPAddress = "";
        
        /// <summary>
        /// Only reported by GetTCPPort; nothing in this class uses it to connect.
        /// </summary>
        protected internal int local_TCPPort = 10001;
        
        /// <summary>
        /// Only reported by GetBaudRate.
        /// </summary>
        internal int _baudrate = 115200;

        internal Double _minFirmwareVersion = 2.04;

        /// <summary>
        /// Non-null marks the reader as USB-based for IsUSBBased.
        /// </summary>
        protected internal USBDevice local_USBDevice = null;

        /// <summary>
        /// Requested state of the RF field. _StartupSequence uses it to choose the SRI SPM
        /// argument, and RFFieldEnabled(bool) updates it after the reader accepts.
        /// </summary>
        protected internal bool local_RF_Flag = false;

        /// <summary>
        /// Bounds the pin numbers accepted by GetInputPinIsHigh.
        /// </summary>
        protected internal int local_numberInputPins = 8;

        /// <summary>
        /// Bounds SetOutputPinHigh and sets the antenna range in AntennaSelected(int) to 1 to 2^n,
        /// i.e. 256 for the default 8.
        /// </summary>
        protected internal int local_numberOutputPins = 8;

        /// <summary>
        /// Reported by GetReaderType only.
        /// </summary>
        protected internal ReaderType local_ReaderType = ReaderType.DwarfG2;

        /// <summary>
        /// 1-based antenna number. AntennaSelected(int) skips the reader entirely when asked for
        /// this value.
        /// </summary>
        protected internal int local_antennaSelected = 1;

        /// <summary>
        /// Bounds for RFPower(int), replaced during _StartupSequence by the values the reader
        /// reports.
        /// </summary>
        protected internal int local_MinPower = 0;

        protected internal int local_MaxPower = 17;

        /// <summary>
        /// Last confirmed power setting. Startup first reads it from the reader and then restores
        /// it after probing the limits.
        /// </summary>
        protected internal int local_PowerSet = 17;

        /// <summary>
        /// Carries every command and reply. It must be assigned before any call, since no method
        /// checks it for null.
        /// </summary>
        protected internal ICommunicationInterface local_devicehandle = null;

        /// <summary>
        /// Filled by inventory and data reads, both in their synchronous queue-filling form and in
        /// their workers. Every access is locked on the queue itself.
        /// </summary>
        internal Queue<RfidTag> _ReadTagQueue = new Queue<RfidTag>();

        /// <summary>
        /// Filled by lock operations only while tag reporting is on.
        /// </summary>
        internal Queue<RfidTag> _LockedTagQueue = new Queue<RfidTag>();

        /// <summary>
        /// Filled by kill operations only while tag reporting is on.
        /// </summary>
        internal Queue<RfidTag> _KilledTagQueue = new Queue<RfidTag>();

        /// <summary>
        /// Filled by write operations only while tag reporting is on.
        /// </summary>
        internal Queue<RfidTag> _WrittenTagQueue = new Queue<RfidTag>();

        /// <summary>
        /// The single lock for all reader traffic, held by a worker for its whole run. It must be
        /// assigned before any call. Close, Dispose and every ObjectDisposedException handler close
        /// it, after which each WaitOne throws.
        /// </summary>
        protected internal Mutex local_mutex = null;

        /// <summary>
        /// Set by _StartupSequence; it stays null if the RSN reply does not start with a digit.
        /// </summary>
        protected internal string local_serialNumber = null;
        protected internal string local_firmwareversion = null;
        /// <summary>
        /// Compared with 2.12 in AntennaSelected(int). The default 0 selects pin-based antenna
        /// switching.
        /// </summary>
        protected internal double local_firmwareversion_d = 0;
        /// <summary>
        /// "Unknown" after startup when the RHR reply cannot be used.
        /// </summary>
        protected internal string local_hardwareversion = null;


        /// <summary>
        /// Number of lines of _directAnswer already returned by ReaderDirectRead; -1 means the next
        /// read must fetch a new reply.
        /// </summary>
        internal int _answercounter = -1;
        /// <summary>
        /// Shared stop flag for every continuous worker. It is set true when a worker starts and
        /// cleared by any Cancel method, Close or Dispose.
        /// </summary>
        internal bool _continue = true;  // flag for asynchronous operations

        /// <summary>
        /// Expected tag count. The default 32 gives Q value 6 at startup, and exactly 1 adds SSL to
        /// every tag command.
        /// </summary>
        protected internal int local_CNT = 32;
        /// <summary>
        /// Holds only the most recently started worker thread; starting another replaces the
        /// reference.
        /// </summary>
        private Thread _AsyncRead;

        // parameters for asynchronous operation
        internal bool _BAR = false;
        /// <summary>
        /// True while every tag result is followed by an RSSI line. Set by startup and
        /// ActivateRSSIMeasurement, and cleared on a NOS reply.
        /// </summary>
        internal bool _RSSI = false;
        /// <summary>
        /// True after SetAccessPasswordToUse set eight hex digits, false after OFF.
        /// </summary>
        internal bool _APS = false;
        /// <summary>
        /// Set by SetMask from the mask type, before the reader has answered.
        /// </summary>
        internal bool _MSK = false;
        /// <summary>
        /// True while every tag result is followed by an EPC line. Startup turns it on and
        /// SetTagReporting changes it after the reader confirms.
        /// </summary>
        internal bool _tagReporting = false;
        /// <summary>
        /// Offset and block count handed from the continuous read and write starters to their
        /// workers.
        /// </summary>
        internal int _OFS = 0,
                    _NBK = 0;
        /// <summary>
        /// Hand-over fields: _BLK is the lock block or write bank code, _MBLK the read bank code,
        /// _DTW the write data, and _MASK the last requested mask string.
        /// </summary>
        internal string _BLK = null,
                        _MASK = null,
                        _MBLK = null,
                        _DTW = null;
        /// <summary>
        /// Lock access mode 0–3 handed to _AsyncLCKMethod.
        /// </summary>
        internal int _MOD = 0;

        /// <summary>
        /// Chooses ETSI, ISR or FCC in the MOD STD command at startup.
        /// </summary>
        protected internal RFStandards local_RFStandard;

        /// <summary>
        /// Set by Dispose(bool) so its shutdown runs only once; Close does not set it.
        /// </summary>
        private bool isDisposed = false;
    }

}
