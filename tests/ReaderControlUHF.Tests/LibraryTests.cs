using System;
using System.Collections.Generic;
using UHFdevices;
using Xunit;

namespace ReaderControlUHF.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void ConnectsOverTcpAndListsTheTags()
        {
            using (StandIn standIn = new StandIn())
            {
                DwarfG2 reader = new DwarfG2("127.0.0.1", standIn.Port, "ETSI");
                try
                {
                    Assert.Equal("2026121300010001", reader.GetSerialnumber());
                    Assert.Equal("01.02", reader.GetHardwareversion());
                    Assert.Equal("02.15", reader.GetFirmwareversion());
                    Assert.Equal(new List<string> { "300833B2DDD9014000000001", "300833B2DDD9014000000002" }, reader.EPCRead(false));
                }
                finally
                {
                    reader.Close();
                }
            }
        }
    }
}
