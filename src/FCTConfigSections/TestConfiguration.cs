/*
 * Holds one test setup (DLL folder, model, board address, fixture ID and serial port settings) and
 * a class that gathers such setups in a list. Parity and stop bits are kept as text rather than as
 * the System.IO.Ports enums, so building a port from them needs a parse.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Sockets;

namespace FCTConfigSections
{
    public class TestConfiguration
    {
        public string DLLPath { get; set; }
        public string ModelName {get; set; }
        public string BoardAddress { get; set; }    
        public int BaudRate { get; set; }
        public string _parity { get; set; }
        public string _stopBits { get; set; }
        public int DataBits { get; set; }
        public string COMPortName { get; set; }
        public string FixtureID { get; set; }
        public TestConfiguration()
        {
            // Model and board address start as the text NA rather than null.
            ModelName = "NA";
            BoardAddress = "NA";
            // Unless overwritten, a setup is 9600 baud, no parity, one stop bit and 8 data bits on
            // COM1, with an empty fixture ID.
            BaudRate = 9600;
            _parity = "None";
            _stopBits = "One";
            DataBits = 8;
            DLLPath = @"C:\DLLs";
            COMPortName = "COM1";
            FixtureID = "";
        }

    }
    public class TestConfigurationCollection
    {
        public List<TestConfiguration> TestConfigList;
        public TestConfigurationCollection()
        {
            // Starts empty rather than null, so setups can be added at once.
            TestConfigList = new List<TestConfiguration>();
        }
    }
}
