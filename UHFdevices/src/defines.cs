/*
 * Plain data types for the reader library: EventArgs that carry an error message and an optional
 * exception, a SelectionMask that normalises its type and checks its hex mask and bit offset on
 * every write, and RfidTag, which stores a tag's fields with defaults and no checks. SelectionMask
 * applies the same rules in its constructor and in its setters, and its offset limit depends on
 * the current mask length.
 */
using System;

namespace UHFdevices
{
    public class AsyncExceptionEventArgs : EventArgs
    {
        public string errormessage;
        /// <summary>
        /// Left null when the one-argument constructor is used.
        /// </summary>
        public Exception innerException;
        public AsyncExceptionEventArgs(string errormessage)
        {
            this.errormessage = errormessage;
        }
        public AsyncExceptionEventArgs(string errormessage, Exception InnerException)
        {
            this.errormessage = errormessage;
            this.innerException = InnerException;
        }
    }
    public class SelectionMask
    {
        /// <summary>
        /// Checks run in the order type, mask, offset; the first failure throws
        /// InvalidOperationException and no object is created.
        /// </summary>
        public SelectionMask(string masktype, string mask, long offset)
        {
            // A type shorter than three characters is refused before Substring could throw; a null
            // type throws NullReferenceException instead.
            if (masktype.Length < 3)
            {
                throw new InvalidOperationException();
            }
            // Only the first three characters count, in any case, so "epc", "EPCmask" and "Tid"
            // are accepted and stored as "EPC", "EPC" and "TID".
            switch (masktype.ToUpper().Substring(0, 3))
            {
                case "EPC":
                    _masktype = "EPC";
                    break;
                case "USR":
                    _masktype = "USR";
                    break;
                case "RES":
                    _masktype = "RES";
                    break;
                case "TID":
                    _masktype = "TID";
                    break;
                case "OFF":
                    _masktype = "OFF";
                    break;
                default:
                    throw new InvalidOperationException("Unknown mask type");
            }
            try
            {
                if (mask.Length == 0) { _maskstring = ""; }
                else
                {
                    // Each character is parsed on its own as a hex digit: "0A1f" passes and "0A1G"
                    // fails on the G. The parse error, like the error from a null mask, is turned
                    // into the message below.
                    for (int i = 0; i < mask.Length; i++) //check, if the mask string is really hex values
                    {
                        Int32.Parse(mask.Substring(i, 1), System.Globalization.NumberStyles.HexNumber);
                    }
                    _maskstring = mask;
                }
            }
            catch
            {
                throw new InvalidOperationException("Mask string passed was not composed of hex digits");
            }
            // Each hex digit is four bits, so the mask's last bit must stay within the UInt32
            // range: for the mask "FFFF", 16 bits, the largest offset is 4294967295 - 16 =
            // 4294967279.
            if (offset < 0 || offset > 4294967295 - mask.Length * 4)
            {
                throw new InvalidOperationException("Offset given was too large");
            }
            // The range check above keeps this cast from losing bits.
            _offset = (UInt32)offset;
        }
        public string masktype
        {
            get
            {
                return _masktype;
            }
            set
            {
                if (value.Length < 3)
                {
                    throw new InvalidOperationException();
                }
                switch (value.ToUpper().Substring(0, 3))
                {
                    case "EPC":
                        _masktype = "EPC";
                        break;
                    case "USR":
                        _masktype = "USR";
                        break;
                    case "RES":
                        _masktype = "RES";
                        break;
                    case "TID":
                        _masktype = "TID";
                        break;
                    case "OFF":
                        _masktype = "OFF";
                        break;
                    default:
                        throw new InvalidOperationException("Unknown mask type");
                }
            }
        }
        public string maskstring
        {
            get
            {
                return _maskstring;
            }
            set
            {
                try
                {
                    // Null and empty both store an empty mask, which allows any offset up to
                    // 4294967295.
                    if (!string.IsNullOrEmpty(value))
                    {
                        for (int i = 0; i < value.Length; i++) //check, if the mask string is really hex values
                        {
                            Int32.Parse(value.Substring(i, 1), System.Globalization.NumberStyles.HexNumber);
                        }
                        _maskstring = value;
                    }
                    else { _maskstring = ""; }
                }
                catch
                {
                    throw new InvalidOperationException("Mask string passed was not composed of hex digits");
                }
            }
        }
        public long offset
        {
            get
            {
                return _offset;
            }
            set
            {
                // The limit is computed from the mask held at the time of this call.
                if (value < 0 || value > 4294967295 - _maskstring.Length * 4)
                {
                    throw new InvalidOperationException("Offset given was too large");
                }
                _offset = (UInt32)value;
            }
        }
        internal string _masktype = "EPC";
        internal string _maskstring = "";
        internal UInt32 _offset = 0;
    }
    public class RfidTag
    {
        internal System.DateTime _TimeCreated;
        internal string _TagID;
        internal string _USRMemory;
        internal string _EPC;
        internal string _ACP;
        internal string _KLP;
        internal int _RSSI;
        internal int _EPCLength;
        internal int _NSI;
        internal bool _isEPC;
        public RfidTag()
        {
            // Local time at construction; outside this library it can only be read.
            _TimeCreated = System.DateTime.Now;
            _TagID = "";
            _USRMemory = "";
            _EPC = "";
            _ACP = "";
            _KLP = "";
            _RSSI = 0;
            // EPCLength starts at 6 and NSI at -1; none of the setters below validate what they
            // store.
            _EPCLength = 6;
            _NSI = -1;
            _isEPC = false;
        }

        public DateTime TimeCreated
        {
            get
            {
                return this._TimeCreated;
            }
        }
        public string TagId
        {
            get
            {
                return _TagID;
            }
            set
            {
                _TagID = value;
            }
        }
        public int NSI
        {
            get { return _NSI; }
            set { _NSI = value; }
        }
        public bool isEPC
        {
            get { return _isEPC; }
            set { _isEPC = value; }
        }
        public int EPCLength
        {
            get
            {
                return _EPCLength;
            }
            set
            {
                _EPCLength = value;
            }
        }
        public string UserMemory
        {
            get
            {
                return this._USRMemory;
            }
            set
            {
                this._USRMemory = value;
            }
        }
        public string AccessPasswd
        {
            get
            {
                return this._ACP;
            }
            set
            {
                this._ACP = value;
            }
        }
        public string KillPasswd
        {
            get
            {
                return this._KLP;
            }
            set
            {
                this._KLP = value;
            }
        }
        public string EPC
        {
            get
            {
                return this._EPC;
            }
            set
            {
                this._EPC = value;
            }
        }
        public int RSSI
        {
            get
            {
                return this._RSSI;
            }
            set
            {
                this._RSSI = value;
            }
        }
    }
}
