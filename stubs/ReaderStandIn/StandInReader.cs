// Stand-in for the UHF RFID reader device (not the device itself): it speaks the readers' ASCII
// command protocol as the UHFdevices library sends it, on a loopback TCP port, and answers from its
// own state and the tags of a tag file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UHFdevices;

namespace ReaderStandIn
{
    /// <summary>
    /// One tag in the field. Banks are hex text, four digits a word: EPC (stored CRC, PC word, EPC
    /// memory), TID, USR and RES (kill password in words 0-1, access password in words 2-3).
    /// </summary>
    internal class Tag
    {
        public int Antenna;
        public int Rssi;
        public bool Killed;
        public Dictionary<string, string> Banks = new Dictionary<string, string>();
        // Lock mode of EPC, TID, USR, ACP and KLP: 0 open, 1 permanently open, 2 secured only, 3 never.
        public Dictionary<string, int> Locks = new Dictionary<string, int> { { "EPC", 0 }, { "TID", 0 }, { "USR", 0 }, { "ACP", 0 }, { "KLP", 0 } };

        public string AccessPassword { get { return Banks["RES"].Substring(8, 8); } }
        public string KillPassword { get { return Banks["RES"].Substring(0, 8); } }
        public int PC { get { return Convert.ToInt32(Banks["EPC"].Substring(4, 4), 16); } }

        // The EPC as the tag backscatters it: as many words as the PC word's length says.
        public string EPC
        {
            get
            {
                string memory = Banks["EPC"].Substring(8);
                return memory.Substring(0, Math.Min(memory.Length, (PC >> 11) * 4));
            }
        }
    }

    /// <summary>
    /// The stand-in reader: listens on 127.0.0.1 and serves one connection at a time until stopped.
    /// </summary>
    public class StandInReader
    {
        private const string _serialNumber = "2026121300010001";
        private const string _hardwareRevision = "0102";
        private const int _minPower = 10;
        private const int _maxPower = 27;

        private readonly object _sync = new object();
        private readonly string _model;
        private readonly int _firmware;
        private readonly int _pins;
        private readonly List<Tag> _tags = new List<Tag>();
        private readonly string[] _accessSlots = Enumerable.Repeat("00000000", 8).ToArray();
        private readonly string[] _killSlots = Enumerable.Repeat("00000000", 8).ToArray();
        private TcpListener _listener;
        private TcpClient _client;
        private Thread _rounds;
        private bool _roundsStop;

        // Settings that a reset puts back to their defaults.
        private bool _framing, _endOfFrame, _epcReporting, _rssiReporting, _rfOn, _powerSave;
        private string _standard;
        private int _q, _power, _antenna;
        private string _accessPassword, _killPassword;
        private string _maskBank, _maskBits;
        private int _maskOffset;
        private bool[] _outputPins;

        /// <param name="model">DESKID_UHF, PULSAR_MX, DWARFG2, DWARFG2_MINI, DWARFG2_XR or DWARFG2_ISR</param>
        /// <param name="firmware">four digits, e.g. 0215 for 2.15</param>
        /// <param name="tagFile">one tag a line: antenna, EPC, TID, user memory, access password, kill password, RSSI</param>
        public StandInReader(string model, string firmware, string tagFile)
        {
            _model = model;
            _firmware = int.Parse(firmware);
            _pins = (model == "DESKID_UHF") ? 0 : (model == "DWARFG2_MINI" ? 4 : 8);
            foreach (string line in File.ReadAllLines(tagFile))
            {
                string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 7 || f[0].StartsWith("#"))
                {
                    continue;
                }
                Tag tag = new Tag();
                tag.Antenna = int.Parse(f[0]);
                // The PC word holds the EPC length in words; the EPC memory has room for 8 words.
                tag.Banks["EPC"] = "0000" + ((f[1].Length / 4) << 11).ToString("X4") + f[1].PadRight(Math.Max(f[1].Length, 32), '0');
                tag.Banks["TID"] = f[2];
                tag.Banks["USR"] = f[3];
                tag.Banks["RES"] = f[5] + f[4];
                // Every round reports this same RSSI for the tag, whatever the antenna or output
                // power in use. A real reader's RSSI changes with the radio path.
                tag.Rssi = int.Parse(f[6]);
                _tags.Add(tag);
            }
            _Reset();
        }

        public int Port { get; private set; }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Thread serve = new Thread(this._Serve);
            serve.IsBackground = true;
            serve.Start();
        }

        /// <summary>
        /// Stops listening and drops the connection, as when the reader is switched off.
        /// </summary>
        public void Stop()
        {
            _listener.Stop();
            _StopRounds();
            lock (_sync)
            {
                if (_client != null)
                {
                    try { _client.Client.Shutdown(SocketShutdown.Both); } catch { }
                    _client.Close();
                }
            }
        }

        private void _Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch
                {
                    return;
                }
                lock (_sync)
                {
                    _client = client;
                    _Reset();
                }
                try
                {
                    Stream stream = client.GetStream();
                    StringBuilder line = new StringBuilder();
                    int c;
                    while ((c = stream.ReadByte()) >= 0)
                    {
                        if (c == '\r')
                        {
                            _Handle(line.ToString());
                            line.Length = 0;
                        }
                        else if (c != '\n')
                        {
                            line.Append((char)c);
                        }
                    }
                }
                catch { }
                _StopRounds();
                client.Close();
            }
        }

        private void _Reset()
        {
            _framing = _endOfFrame = _epcReporting = _rssiReporting = _powerSave = false;
            _rfOn = true;
            _standard = "ETSI";
            _q = 6;
            _power = 17;
            _antenna = 1;
            _accessPassword = null;
            _killPassword = null;
            _maskBank = null;
            _outputPins = new bool[_pins];
        }

        private void _Handle(string line)
        {
            string text = line.Trim();
            lock (_sync)
            {
                // Framed requests end in a space and their checksum; only BRK and RST may come raw.
                if (_framing && text != "BRK" && text != "RST")
                {
                    if (!UHFReader._checkCRC(line))
                    {
                        _Reply("CCE");
                        return;
                    }
                    text = line.Substring(0, line.Length - 4).Trim();
                }
            }
            string[] w = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                return;
            }
            switch (w[0])
            {
                case "BRK":
                    if (_StopRounds())
                    {
                        lock (_sync)
                        {
                            _Reply("BRA");
                        }
                    }
                    return;
                case "RST":
                    _StopRounds();
                    lock (_sync)
                    {
                        _Reset();
                    }
                    return;
                case "CNR":
                    _StopRounds();
                    bool breakAtRead = (w.Length > 1 && w[1] == "BAR");
                    string[] command = w.Skip(breakAtRead ? 2 : 1).ToArray();
                    lock (_sync)
                    {
                        _roundsStop = false;
                        _rounds = new Thread(() => this._RunRounds(command, breakAtRead));
                        _rounds.IsBackground = true;
                        _rounds.Start();
                    }
                    return;
            }
            lock (_sync)
            {
                List<string> answer;
                try
                {
                    answer = _Execute(w);
                }
                catch (Exception)
                {
                    // A missing, malformed or unknown parameter.
                    answer = new List<string> { "UPA" };
                }
                _Reply(answer.ToArray());
            }
        }

        /// <summary>
        /// Ends continuous mode; true when it was running.
        /// </summary>
        private bool _StopRounds()
        {
            Thread rounds;
            lock (_sync)
            {
                rounds = _rounds;
                _rounds = null;
                _roundsStop = true;
            }
            if (rounds == null)
            {
                return false;
            }
            rounds.Join();
            return true;
        }

        private void _RunRounds(string[] command, bool breakAtRead)
        {
            while (true)
            {
                lock (_sync)
                {
                    if (_roundsStop)
                    {
                        return;
                    }
                    bool answered;
                    List<string> answer = _Round(command, out answered);
                    // With BAR the reader stops by itself after the first round a tag answered.
                    if (breakAtRead && answered)
                    {
                        answer.Add("BRA");
                        _Reply(answer.ToArray());
                        _rounds = null;
                        return;
                    }
                    _Reply(answer.ToArray());
                }
                Thread.Sleep(100);
            }
        }

        private void _Reply(params string[] lines)
        {
            StringBuilder answer = new StringBuilder();
            foreach (string line in lines)
            {
                answer.Append(_framing ? line + " " + UHFReader._computeCRC(line + " ") : line).Append('\r');
            }
            if (_framing && _endOfFrame)
            {
                answer.Append("EOF " + UHFReader._computeCRC("EOF ")).Append('\r');
            }
            try
            {
                byte[] data = Encoding.ASCII.GetBytes(answer.ToString());
                _client.GetStream().Write(data, 0, data.Length);
            }
            catch { }
        }

        private List<string> _Execute(string[] w)
        {
            string ok = "OK!";
            switch (w[0] + (w.Length > 1 ? " " + w[1] : ""))
            {
                case "REV":
                    return new List<string> { _model.PadRight(15) + "FW  " + _firmware.ToString("D4") };
                case "RFW":
                    if (_model != "DWARFG2_MINI")
                    {
                        return new List<string> { "UCO" };
                    }
                    return new List<string> { _model.PadRight(15) + " " + _firmware.ToString("D4") };
                case "CON":
                    _framing = true;
                    return new List<string> { ok };
                case "EOF":
                    _endOfFrame = true;
                    return new List<string> { ok };
                case "RSN":
                    return new List<string> { _serialNumber };
                case "RHR":
                    return new List<string> { _hardwareRevision };
                case "MOD STD":
                    if (w[2] != "ETSI" && w[2] != "FCC" && w[2] != "ISR")
                    {
                        return new List<string> { "UPA" };
                    }
                    _standard = w[2];
                    return new List<string> { ok };
                case "SET EPC":
                    _epcReporting = _OnOff(w[2]);
                    return new List<string> { ok };
                case "SET TRS":
                    _rssiReporting = _OnOff(w[2]);
                    return new List<string> { ok };
                case "SET APS":
                    _accessSlots[_Slot(w[3])] = _Password(w[2]);
                    return new List<string> { ok };
                case "SET APL":
                    _accessPassword = _accessSlots[_Slot(w[2])];
                    return new List<string> { ok };
                case "SET KPS":
                    _killSlots[_Slot(w[3])] = _Password(w[2]);
                    return new List<string> { ok };
                case "SET KPL":
                    _killPassword = _killSlots[_Slot(w[2])];
                    return new List<string> { ok };
                case "SET ACP":
                    _accessPassword = (w[2] == "OFF") ? null : _Password(w[2]);
                    return new List<string> { ok };
                case "SET KLP":
                    _killPassword = _Password(w[2]);
                    return new List<string> { ok };
                case "SET MSK":
                    if (w[2] == "OFF")
                    {
                        _maskBank = null;
                        return new List<string> { ok };
                    }
                    if (w[2] != "EPC" && w[2] != "TID" && w[2] != "USR" && w[2] != "RES")
                    {
                        return new List<string> { "UPA" };
                    }
                    _maskBits = _Bits(w[3]);
                    _maskOffset = (w.Length > 4) ? int.Parse(w[4]) : 0;
                    _maskBank = w[2];
                    return new List<string> { ok };
                case "SRI ON":
                case "SRI OFF":
                    _rfOn = _OnOff(w[1]);
                    return new List<string> { ok };
                case "SRI SPM":
                    _powerSave = _OnOff(w[2]);
                    return new List<string> { ok };
                case "CFG PRP":
                    return new List<string> { ok, "PWR " + _power, "SQV " + _q, "STD " + _standard, "SPM " + (_powerSave ? "ON" : "OFF") };
                case "CFG PWR":
                    int power = (w[2] == "MAX") ? _maxPower : (w[2] == "MIN" ? _minPower : int.Parse(w[2]));
                    if (power < _minPower || power > _maxPower)
                    {
                        return new List<string> { "UPA" };
                    }
                    _power = power;
                    return new List<string> { ok };
            }
            switch (w[0])
            {
                case "SQV":
                    _q = int.Parse(w[1]);
                    return new List<string> { ok };
                case "VBL":
                    int.Parse(w[1]);
                    return new List<string> { ok };
                case "SAP":
                    // Firmware up to 2.12 selects antennas with output pins only.
                    if (_firmware <= 212)
                    {
                        return new List<string> { "NOS" };
                    }
                    _antenna = int.Parse(w[1]) + 1;
                    return new List<string> { ok };
                case "WOP":
                    if (w[2] != "HI" && w[2] != "LOW")
                    {
                        throw new FormatException();
                    }
                    _outputPins[int.Parse(w[1])] = (w[2] == "HI");
                    if (_firmware <= 212 && int.Parse(w[1]) < 4)
                    {
                        // Pins 00-03 carry the antenna number less one, in binary.
                        _antenna = 1;
                        for (int pin = 0; pin < 4 && pin < _pins; pin++)
                        {
                            _antenna += _outputPins[pin] ? (1 << pin) : 0;
                        }
                    }
                    return new List<string> { ok };
                case "RIP":
                    // Each input pin is wired to the output pin of the same number.
                    return new List<string> { _outputPins[int.Parse(w[1])] ? "HI" : "LOW" };
                case "INV":
                case "RDT":
                case "WDT":
                case "LCK":
                case "KIL":
                    bool answered;
                    return _Round(w, out answered);
            }
            return new List<string> { "UCO" };
        }

        private static bool _OnOff(string value)
        {
            if (value != "ON" && value != "OFF")
            {
                throw new FormatException();
            }
            return value == "ON";
        }

        private static int _Slot(string slot)
        {
            int value = int.Parse(slot);
            if (value < 0 || value > 7)
            {
                throw new FormatException();
            }
            return value;
        }

        private static string _Password(string password)
        {
            if (password.Length != 8 || !password.All(Uri.IsHexDigit))
            {
                throw new FormatException();
            }
            return password.ToUpper();
        }

        private static string _Bits(string hex)
        {
            return string.Concat(hex.Select(c => Convert.ToString(Convert.ToInt32(c.ToString(), 16), 2).PadLeft(4, '0')));
        }

        /// <summary>
        /// One inventory round of a tag command over the tags that the antenna, the RF field and
        /// the mask let through: per tag its result, EPC and RSSI lines as switched on, then IVF.
        /// </summary>
        private List<string> _Round(string[] w, out bool answered)
        {
            List<string> answer = new List<string>();
            bool single = (w.Length > 1 && w[1] == "SSL");
            string[] args = w.Skip(single ? 2 : 1).ToArray();
            answered = false;
            // Every tag that passes the filters answers once per round, in the order of the tag
            // file. The Q value from SQV and the power from CFG PWR are only stored and reported;
            // they affect neither which tags answer nor their order. A Gen2 reader instead spreads
            // tags over 2^Q slots in random order, and its read range depends on the output power.
            foreach (Tag tag in _tags.ToArray())
            {
                if (tag.Killed || tag.Antenna != _antenna || !_rfOn)
                {
                    continue;
                }
                if (_maskBank != null)
                {
                    string bits = _Bits(tag.Banks[_maskBank]);
                    if (bits.Length < _maskOffset + _maskBits.Length || bits.Substring(_maskOffset, _maskBits.Length) != _maskBits)
                    {
                        continue;
                    }
                }
                try
                {
                    answer.Add(_TagCommand(w[0], args, tag));
                }
                catch (Exception)
                {
                    answered = false;
                    return new List<string> { "UPA" };
                }
                answered = true;
                if (_epcReporting)
                {
                    answer.Add(tag.EPC);
                }
                if (_rssiReporting)
                {
                    answer.Add(tag.Rssi.ToString());
                }
                if (single)
                {
                    break;
                }
            }
            answer.Add("IVF");
            return answer;
        }

        private string _TagCommand(string command, string[] args, Tag tag)
        {
            if (command == "INV")
            {
                return tag.EPC;
            }
            if (command == "KIL")
            {
                if (_killPassword == null || _killPassword != tag.KillPassword || tag.KillPassword == "00000000")
                {
                    return "ACE";
                }
                tag.Killed = true;
                return "OK!";
            }
            // Every access command runs with the access password in use, if any.
            if (_accessPassword != null && _accessPassword != tag.AccessPassword)
            {
                return "ACE";
            }
            bool secured = (tag.AccessPassword == "00000000" || _accessPassword == tag.AccessPassword);
            if (command == "LCK")
            {
                int mode = int.Parse(args[1]);
                int current = tag.Locks[args[0]];
                // Lock needs the secured state; a permanent mode can't be changed.
                if (mode < 0 || mode > 3)
                {
                    throw new FormatException();
                }
                if (!secured || ((current == 1 || current == 3) && mode != current))
                {
                    return "HBE 04";
                }
                tag.Locks[args[0]] = mode;
                return "OK!";
            }
            string bank = args[0];
            int offset;
            string data;
            if (command == "WDT" && (bank == "LEN" || bank == "NSI"))
            {
                // LEN sets the PC word's top 5 bits, NSI its low 9 bits.
                int value = (bank == "LEN") ? int.Parse(args[1]) : Convert.ToInt32(args[1], 16);
                if (value < 0 || value > ((bank == "LEN") ? 31 : 0x1FF))
                {
                    throw new FormatException();
                }
                int pc = (bank == "LEN") ? ((tag.PC & 0x07FF) | (value << 11)) : ((tag.PC & 0xFE00) | value);
                if ((pc >> 11) * 4 > tag.Banks["EPC"].Length - 8)
                {
                    return "HBE 03";
                }
                bank = "EPC";
                offset = 1;
                data = pc.ToString("X4");
            }
            else
            {
                offset = Convert.ToInt32(args[1], 16);
                data = args[2];
            }
            string memory = tag.Banks[bank];
            int count = (command == "RDT") ? Convert.ToInt32(data, 16) : data.Length / 4;
            if (command == "RDT" && count == 0)
            {
                count = memory.Length / 4 - offset;
            }
            // Which lock guards the words: in RES the kill password is words 0-1, the access password words 2-3.
            List<string> locks = new List<string>();
            if (bank != "RES")
            {
                locks.Add(bank);
            }
            else
            {
                if (offset < 2)
                {
                    locks.Add("KLP");
                }
                if (offset + count > 2)
                {
                    locks.Add("ACP");
                }
            }
            foreach (string lockedBank in locks)
            {
                int mode = tag.Locks[lockedBank];
                // Only the passwords can be locked against reading.
                bool guarded = (command == "WDT" || lockedBank == "ACP" || lockedBank == "KLP");
                if (guarded && (mode == 3 || (mode == 2 && !secured)))
                {
                    return "HBE 04";
                }
            }
            if (offset < 0 || count < 0 || (offset + count) * 4 > memory.Length || (command == "WDT" && data.Length % 4 != 0))
            {
                return "HBE 03";
            }
            if (command == "RDT")
            {
                return memory.Substring(offset * 4, count * 4);
            }
            if (!data.All(Uri.IsHexDigit))
            {
                throw new FormatException();
            }
            tag.Banks[bank] = memory.Substring(0, offset * 4) + data.ToUpper() + memory.Substring((offset + count) * 4);
            return "OK!";
        }
    }
}
