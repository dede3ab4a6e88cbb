/*
 * Checks the defaults of a new TestConfiguration and that a TestConfigurationCollection list holds
 * it by reference. Then checks that TestStepsConfig keeps one list per step column, each filled
 * and read at the same index.
 */
using System;
using System.IO.Ports;
using FCTConfigSections;
using Xunit;

namespace FCTConfigSections.Tests
{
    public class TestSetupTests
    {
        [Fact]
        public void HoldsATestSetupAndSteps()
        {
            // The defaults are 9600 baud, 8 data bits, port COM1 and an empty FixtureID; parity
            // and stop bits are held as text, and the stop-bits text must parse as the StopBits
            // name One.
            TestConfiguration setup = new TestConfiguration();
            Assert.Equal(9600, setup.BaudRate);
            Assert.Equal("None", setup._parity);
            Assert.Equal(StopBits.One, Enum.Parse<StopBits>(setup._stopBits));
            Assert.Equal(8, setup.DataBits);
            Assert.Equal("COM1", setup.COMPortName);
            Assert.Equal("", setup.FixtureID);
            TestConfigurationCollection setups = new TestConfigurationCollection();
            setups.TestConfigList.Add(setup);
            Assert.Same(setup, setups.TestConfigList[0]);

            // A step is spread across the lists: the one at index 0 is built by appending one
            // entry to each list, and readers line the entries up by index.
            TestStepsConfig steps = new TestStepsConfig();
            steps.TestName.Add("Vcc");
            steps.TeststepNumber.Add("1");
            steps.ResultUnits.Add("V");
            steps.Message.Add("supply voltage");
            steps.IsTestSkiped.Add(false);
            steps.UpperLimit.Add("5.25");
            steps.LowerLimit.Add("4.75");
            steps.Reattempt.Add(2);
            Assert.Equal("Vcc", steps.TestName[0]);
            Assert.Equal("1", steps.TeststepNumber[0]);
            Assert.Equal("V", steps.ResultUnits[0]);
            Assert.Equal("supply voltage", steps.Message[0]);
            Assert.False(steps.IsTestSkiped[0]);
            Assert.Equal("5.25", steps.UpperLimit[0]);
            Assert.Equal("4.75", steps.LowerLimit[0]);
            Assert.Equal(2, steps.Reattempt[0]);
        }
    }
}
