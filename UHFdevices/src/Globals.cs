using System;

namespace UHFdevices
{
	// The handler for AsynchronousExceptionEvent
    public delegate void AsyncExceptionEventHandler(Object sender,AsyncExceptionEventArgs ae);
 
	// Error codes.
	internal enum ErrorTypes {			// Decimal	Hexa
		/// <summary>
		/// Codes are numbered 0 to 27 with no gaps; the decimal and hex columns beside each entry
		/// must move with any value that is inserted or renumbered.
		/// </summary>
		BOF =  0,						//	 0		0x00
        CCE =  1,						//	 1		0x01
        CRT =  2,						//	 2		0x02
        DNS =  3,						//	 3		0x03
        EDX =  4,						//	 4		0x04
        EHX =  5,						//	 5		0x05
        NCM =  6,						//	 6		0x06
        NOR =  7,						//	 7		0x07
        NOS =  8,						//	 8		0x08
        NRF =  9,						//	 9		0x09
        NSS = 10,						//	10		0x0A
        PLE = 11,						//	11		0x0B
        SRT = 12,						//	12		0x0C
        UCO = 13,						//	13		0x0D
        UER = 14,						//	14		0x0E
        UPA = 15,						//	15		0x0F
        URE = 16,						//	16		0x10
        WDL = 17,						//	17		0x11
        ACE = 18,						//	18		0x12
        CER = 19,						//	19		0x13
        FLE = 20,						//	20		0x14
        HBE = 21,						//	21		0x15
        PRE = 22,						//	22		0x16
        RXE = 23,						//	23		0x17
        TCE = 24,						//	24		0x18
        TMT = 25,						//	25		0x19
        TOE = 26,						//	26		0x1A
        TOR = 27						//	27		0x1B
	}

	// Model Type
	public enum ReaderType {
		/// <summary>
		/// No explicit values are given, so members count up from 0 in declaration order; adding a
		/// model anywhere but the end shifts every later value from the one in its comment.
		/// </summary>
		DeskID_UHF,					//	0x00
		PulsarMX,					//	0x01
		DwarfG2,					//	0x02
		DwarfG2_MINI,				//	0x03
		DwarfG2_XR,					//	0x04
		DwarfG2_ISR					//	0x05
	}

	// Tag Manufacturer
	internal enum TagManufacturer {
		/// <summary>
		/// Implicit numbering from 0; the hex comments hold only while the declaration order is
		/// kept.
		/// </summary>
		Impinj,						//	0x00
		TI,							//	0x01
		Alien,						//	0x02
		Intelleflex,				//	0x03
		Atmel,						//	0x04
		ST,							//	0x05
		EP,							//	0x06
		Motorola,					//	0x07
		Sentech,					//	0x08
		EM,							//	0x09
		Renesas,					//	0x0A
		MStar,						//	0x0B
		Tyco,						//	0x0C
		Quanray,					//	0x0D
		Fujitsu,					//	0x0E
		LSIS,						//	0x0F
		CAEN,						//	0x10
		PE							//	0x11
	}

	// Tag types
	internal enum TagType {
		/// <summary>
		/// The last member, unknown, takes 0x0A only because it follows ten entries; insert new
		/// types before it and its value changes.
		/// </summary>
		UCodeG2XM,					//	0x00
		UCodeG2XL,					//	0x01
		UCodeHSL,					//	0x02
		UCodeEPCGen2,				//	0x03
		Monza,						//	0x04
		Monaco64,					//	0x05
		MonzaID,					//	0x06
		Higgs2,						//	0x07
		Higgs3,						//	0x08
		PE3001,						//	0x09
		unknown						//	0x0A
	}

	// To differentiate between serial, IP, and USB
    public enum InterfaceType
    {
        /// <summary>
        /// Explicit values keep these stable even if the members are reordered.
        /// </summary>
        COMPort = 0,			// Serial port
        IPBased = 1,			// Serial over IP
        USB = 2					// USB 
    }

	// RF regulatory standards
    public enum RFStandards
    {
        ETSI = 0,
        FCC = 1,			// North America
        ISR = 2				// Israel
    }

}
