/*
 * Each case loads a section either from sample.config beside the test assembly or from a temporary
 * file that wraps a given body in the section declaration, then checks lookups, merges, edits and
 * typed reads against the values that file holds. Open maps a path to a configuration and casts
 * its FCTConfigSection, and Sample and Load both go through it; LoadProperties narrows Load to a
 * body with an empty model list and one default property block. Every case calls Sample or Load
 * itself rather than sharing a field.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using StandardFCTConfigs;
using Xunit;

namespace StandardFCTConfigs.Tests
{
    /// <summary>
    /// Loads FCTConfigSection through System.Configuration, as a station program does, from the
    /// example's App.config or from a small config written for one case.
    /// </summary>
    public class FCTConfigSectionTests
    {
        /// <summary>
        /// ConfigurationUserLevel.None reads only the mapped file, with no per-user file layered
        /// over it; the cast relies on the file declaring FCTConfigSection with the type that Load
        /// writes into its configSections.
        /// </summary>
        static FCTConfigSection Open(string path)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = path };
            return (FCTConfigSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None)
                .GetSection("FCTConfigSection");
        }

        /// <summary>
        /// The counts and names asserted below come from sample.config: two models (ModelA,
        /// ModelB), two default limits, two default properties and one fixture, FX1.
        /// </summary>
        static FCTConfigSection Sample()
        {
            return Open(Path.Combine(AppContext.BaseDirectory, "sample.config"));
        }

        /// <summary>
        /// Puts the body between a configSections declaration and the section element, writes it to
        /// a temp file and opens it; the finally block deletes the file even when loading throws,
        /// as the malformed cases do.
        /// </summary>
        static FCTConfigSection Load(string sectionBody)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<configuration><configSections><section name=\"FCTConfigSection\" "
                + "type=\"StandardFCTConfigs.FCTConfigSection, StandardFCTConfigs\" /></configSections>"
                + "<FCTConfigSection>" + sectionBody + "</FCTConfigSection></configuration>");
            try
            {
                return Open(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The empty modelList is needed because a body without one fails to load, as the first
        /// malformed case shows, so only the DefaultProperties content varies between callers.
        /// </summary>
        static FCTConfigSection LoadProperties(string properties)
        {
            return Load("<modelList/><DefaultProperties>" + properties + "</DefaultProperties>");
        }

        [Fact]
        public void LoadsTheSection()
        {
            FCTConfigSection section = Sample();
            Assert.Equal(2, section.ModelList.Count);
            Assert.Equal(2, section.Limits.GetCount());
            Assert.Equal(2, section.PropertyList.count);
            Assert.Single(section.FixtureList);
        }

        /// <summary>
        /// Each body must make loading throw ConfigurationErrorsException: the first lacks
        /// modelList, the second uses floatProp, a name not among the property elements read in
        /// ReadsTypedProperties, and the third repeats a limit name.
        /// </summary>
        [Theory]
        [InlineData("<DefaultLimits/>")]
        [InlineData("<modelList/><DefaultProperties><floatProp name=\"a\" value=\"1\"/></DefaultProperties>")]
        [InlineData("<modelList/><DefaultLimits><limit name=\"a\" value=\"1\"/><limit name=\"a\" value=\"2\"/></DefaultLimits>")]
        public void MalformedSectionFailsTheLoad(string sectionBody)
        {
            Assert.Throws<ConfigurationErrorsException>(() => Load(sectionBody));
        }

        [Fact]
        public void FindsAModel()
        {
            // Models are found by name through Get, tryGet and ContainsKey, and by position; in
            // sample.config, models[1] is ModelB.
            ModelCollection models = Sample().ModelList;
            Assert.Equal("ModelA", models.Get("ModelA").ModelName);
            Assert.True(models.tryGet("ModelB", out ModelDataElement model));
            Assert.Equal(0.5, model.Limits.GetValue("Current_Max"));
            Assert.True(models.ContainsKey("ModelA"));
            Assert.Equal("ModelB", models[1].ModelName);
            Assert.Equal(4.9, models.GetLimitDict("ModelA")["Vcc_Min"]);
            Assert.Equal("fw_a_1.2.hex", models.GetPropertyDict("ModelA")["Firmware"]);
        }

        [Fact]
        public void UnknownOrNullModelFollowsTheErrorRules()
        {
            // Each call style has its own error rule: Get and the Get...Dict calls throw
            // KeyNotFoundException for an unknown name and ArgumentNullException for null, while
            // the try forms return false yet still give a non-null element and empty dictionaries,
            // so a caller can use the out value without a null check.
            ModelCollection models = Sample().ModelList;
            Assert.Throws<KeyNotFoundException>(() => models.Get("ModelZ"));
            Assert.Throws<KeyNotFoundException>(() => models.GetLimitDict("ModelZ"));
            Assert.Throws<KeyNotFoundException>(() => models.GetPropertyDict("ModelZ"));
            Assert.Throws<ArgumentNullException>(() => models.GetLimitDict(null));
            Assert.Throws<ArgumentNullException>(() => models.TryGetPropertyDict(null, out _));
            Assert.False(models.ContainsKey("ModelZ"));
            Assert.False(models.tryGet("ModelZ", out ModelDataElement model));
            Assert.NotNull(model);
            Assert.False(models.TryGetLimitDict("ModelZ", out Dictionary<string, double> limits));
            Assert.Empty(limits);
            Assert.False(models.TryGetPropertyDict("ModelZ", out Dictionary<string, string> properties));
            Assert.Empty(properties);
        }

        [Fact]
        public void FindsAndReplacesAFixture()
        {
            // tryGet hands back the same object that both the name and the position indexers
            // return.
            FixtureDataCollection fixtures = Sample().FixtureList;
            Assert.True(fixtures.tryGet("FX1", out FixtureDataElement fixture));
            Assert.Same(fixture, fixtures["FX1"]);
            Assert.Same(fixture, fixtures[0]);
            Assert.Equal(0.2, fixtures.GetLimitDict("FX1")["Contact_Max"]);
            Assert.Equal("COM3", fixtures.GetPropertyDict("FX1")["Port"]);

            // Assigning through the string indexer with an existing FixtureID replaces that entry
            // rather than adding one, so the count stays at one.
            FixtureDataElement replacement = new FixtureDataElement { FixtureID = "FX1" };
            fixtures["FX1"] = replacement;
            Assert.Same(replacement, fixtures["FX1"]);
            Assert.Single(fixtures);
        }

        [Fact]
        public void UnknownOrNullFixtureFollowsTheErrorRules()
        {
            FixtureDataCollection fixtures = Sample().FixtureList;
            // Fixtures follow the same rules as models: false with a non-null element and empty
            // dictionaries from the try forms, KeyNotFoundException for an unknown ID and
            // ArgumentNullException for null.
            Assert.False(fixtures.tryGet("FX9", out FixtureDataElement fixture));
            Assert.NotNull(fixture);
            Assert.Throws<KeyNotFoundException>(() => fixtures.GetLimitDict("FX9"));
            Assert.Throws<KeyNotFoundException>(() => fixtures.GetPropertyDict("FX9"));
            Assert.Throws<ArgumentNullException>(() => fixtures.GetPropertyDict(null));
            Assert.Throws<ArgumentNullException>(() => fixtures.TryGetLimitDict(null, out _));
            Assert.False(fixtures.TryGetLimitDict("FX9", out Dictionary<string, double> limits));
            Assert.Empty(limits);
            Assert.False(fixtures.TryGetPropertyDict("FX9", out Dictionary<string, string> properties));
            Assert.Empty(properties);
        }

        [Fact]
        public void MergesDefaultLimitsIntoAModel()
        {
            // Merges with addOrSkip as the example program does. ModelA holds Vcc_Min 4.9 and
            // Current_Max; the defaults hold Vcc_Min and Vcc_Max, so ModelA keeps its 4.9, gains
            // Vcc_Max 5.25 and ends with three limits. GetLimitDict shows the merge, so Get
            // returns the stored element, not a detached one.
            FCTConfigSection section = Sample();
            LimitElementCollection limits = section.ModelList.Get("ModelA").Limits;
            limits.ImportDict(section.Limits.ExportDict(), importRule.addOrSkip);
            Assert.Equal(4.9, limits.GetValue("Vcc_Min"));
            Assert.Equal(5.25, limits.GetValue("Vcc_Max"));
            Assert.Equal(3, limits.GetCount());
            Assert.Equal(limits.ExportDict(), section.ModelList.GetLimitDict("ModelA"));
        }

        [Fact]
        public void LimitEditsFollowTheirRules()
        {
            // The shared name Vcc_Min settles each import rule: addOrFail throws
            // InvalidOperationException, the overload without a rule throws ArgumentException, and
            // addOrReplace overwrites it with the default's 4.75.
            FCTConfigSection section = Sample();
            LimitElementCollection limits = section.ModelList.Get("ModelA").Limits;
            Dictionary<string, double> defaults = section.Limits.ExportDict();

            Assert.Throws<InvalidOperationException>(() => limits.ImportDict(defaults, importRule.addOrFail));
            Assert.Throws<ArgumentException>(() => limits.ImportDict(defaults));
            limits.ImportDict(defaults, importRule.addOrReplace);
            Assert.Equal(4.75, limits.GetValue("Vcc_Min"));

            // Adding a name that already exists throws from Add and returns false from TryAdd, in
            // both the name-value and the element forms; AddOrReplace overwrites existing values,
            // here Current_Max to 0.4 and Temp_Min to 0.
            Assert.Throws<InvalidOperationException>(() => limits.Add("Current_Max", 1));
            Assert.Throws<InvalidOperationException>(() => limits.Add(new LimitElement { LimitName = "Current_Max" }));
            Assert.False(limits.TryAdd("Current_Max", 1));
            Assert.False(limits.TryAdd(new LimitElement { LimitName = "Current_Max" }));
            Assert.True(limits.TryAdd(new LimitElement { LimitName = "Temp_Max", Value = 60 }));
            limits.Add("Temp_Min", -10);
            limits.AddOrReplace("Current_Max", 0.4);
            limits.AddOrReplace(new LimitElement { LimitName = "Temp_Min", Value = 0 });
            Assert.Equal(0.4, limits.GetValue("Current_Max"));
            Assert.True(limits.TryGetValue("Temp_Min", out double value));
            Assert.Equal(0, value);
            Assert.True(limits.ContainsKey("Temp_Max"));

            // GetLimitDict returns a separate dictionary: writing 99 into it leaves the stored
            // Temp_Max at 60.
            limits.GetLimitDict()["Temp_Max"] = 99;
            Assert.Equal(60, limits.GetValue("Temp_Max"));
            Assert.Throws<KeyNotFoundException>(() => limits.GetValue("Nope"));
            Assert.False(limits.TryGetValue("Nope", out value));
        }

        [Fact]
        public void ReadsTypedProperties()
        {
            // Integer kinds accept a 0x prefix. sbyte 0xFF reads back as -1, and GetValue gives
            // decimal text, so byte 0xA2 becomes "162". Getters also convert across kinds: GetInt
            // parses the string "42", GetLong widens an int, and GetBool reads the plain
            // property's "False".
            PropCollection props = LoadProperties(
                "<byteProp name=\"b\" byteValue=\"0xA2\"/><sbyteProp name=\"sb\" sbyteValue=\"0xFF\"/>"
                + "<shortProp name=\"s\" shortValue=\"-12\"/><ushortProp name=\"us\" ushortValue=\"0xFFFF\"/>"
                + "<intProp name=\"i\" intValue=\"0x10\"/><uintProp name=\"ui\" uintValue=\"4000000000\"/>"
                + "<longProp name=\"l\" longValue=\"-5000000000\"/><ulongProp name=\"ul\" ulongValue=\"0xFFFFFFFFFFFFFFFF\"/>"
                + "<boolProp name=\"bo\" boolValue=\"true\"/><stringProp name=\"st\" stringValue=\"42\"/>"
                + "<property name=\"p\" value=\"False\"/>").PropertyList;
            Assert.Equal(0xA2, props.GetByte("b"));
            Assert.Equal(-1, props.GetSbyte("sb"));
            Assert.Equal(-12, props.GetShort("s"));
            Assert.Equal(ushort.MaxValue, props.GetUShort("us"));
            Assert.Equal(16, props.GetInt("i"));
            Assert.Equal(4000000000u, props.GetUInt("ui"));
            Assert.Equal(-5000000000, props.GetLong("l"));
            Assert.Equal(ulong.MaxValue, props.GetULong("ul"));
            Assert.True(props.GetBool("bo"));
            Assert.Equal("42", props.GetString("st"));
            Assert.Equal("False", props.GetValue("p"));
            Assert.Equal("162", props.GetValue("b"));

            Assert.Equal(42, props.GetInt("st"));
            Assert.Equal(16, props.GetLong("i"));
            Assert.False(props.GetBool("p"));
        }

        [Fact]
        public void PropertyErrorsNameTheProblem()
        {
            // A missing name throws KeyNotFoundException. A byte value of 300, a hex value with
            // non-hex digits and a non-boolean word each throw an exception whose message names
            // the property; ThrowsAny leaves its type open.
            PropCollection props = LoadProperties(
                "<byteProp name=\"bad\" byteValue=\"300\"/><intProp name=\"badHex\" intValue=\"0xZZ\"/>"
                + "<stringProp name=\"word\" stringValue=\"maybe\"/>").PropertyList;
            Assert.Throws<KeyNotFoundException>(() => props.GetInt("missing"));
            Assert.Contains("bad", Assert.ThrowsAny<Exception>(() => props.GetByte("bad")).Message);
            Assert.Contains("badHex", Assert.ThrowsAny<Exception>(() => props.GetInt("badHex")).Message);
            Assert.Contains("word", Assert.ThrowsAny<Exception>(() => props.GetBool("word")).Message);
        }

        [Fact]
        public void ReadsSerialPortSettings()
        {
            // GetValue on a serial port property gives its settings as one comma-joined string.
            Assert.Equal("Baud:115200,ParityEven,StopBitsTwo,DataBits8,",
                Sample().ModelList.Get("ModelA").PropertyList.GetValue("DUTPort"));

            // Out-of-range settings fall back: StopBits None becomes One, DataBits 2 and 9 both
            // become 8, while 7 data bits and Odd parity are kept.
            Dictionary<string, MultiTypeProperty> ports = LoadProperties(
                "<serialPortProp name=\"low\" baud=\"9600\" StopBits=\"None\" DataBits=\"2\"/>"
                + "<serialPortProp name=\"high\" baud=\"9600\" Parity=\"Odd\" DataBits=\"9\"/>"
                + "<serialPortProp name=\"seven\" baud=\"9600\" DataBits=\"7\"/>").PropertyList.ExportDict();
            SerialPortProperty low = (SerialPortProperty)ports["low"];
            Assert.Equal(StopBits.One, low.StopBits);
            Assert.Equal(8, low.DataBits);
            Assert.Equal(Parity.Odd, ((SerialPortProperty)ports["high"]).Parity);
            Assert.Equal(8, ((SerialPortProperty)ports["high"]).DataBits);
            Assert.Equal(7, ((SerialPortProperty)ports["seven"]).DataBits);
        }

        [Fact]
        public void ImportedAndReplacedPropertiesShowInThePropertyDict()
        {
            // addOrSkip adds Operator from the defaults but keeps ModelA's own Retries of "5".
            // AddOrReplace with the default Retries then gives "3", seen through the model list's
            // GetPropertyDict, so the edit lands in the stored model.
            FCTConfigSection section = Sample();
            PropCollection props = section.ModelList.Get("ModelA").PropertyList;
            Dictionary<string, MultiTypeProperty> defaults = section.PropertyList.ExportDict();
            props.ImportDict(defaults, importRule.addOrSkip);
            Assert.Equal("Station1", props.GetPropertyDict()["Operator"]);
            Assert.Equal("5", props.GetPropertyDict()["Retries"]);

            props.AddOrReplace(defaults["Retries"]);
            Assert.Equal("3", section.ModelList.GetPropertyDict("ModelA")["Retries"]);
        }

        [Fact]
        public void PropertyEditsFollowTheirRules()
        {
            // ModelB starts with one property and ends with three after Operator and Retries are
            // added. A second Add of Operator throws InvalidOperationException and TryAdd returns
            // false; GetInt reads the added Retries as 3. ModelA's imports follow the same rules
            // as limits.
            FCTConfigSection section = Sample();
            PropCollection props = section.ModelList.Get("ModelB").PropertyList;
            Dictionary<string, MultiTypeProperty> defaults = section.PropertyList.ExportDict();
            props.Add(defaults["Operator"]);
            Assert.Throws<InvalidOperationException>(() => props.Add(defaults["Operator"]));
            Assert.False(props.TryAdd(defaults["Operator"]));
            Assert.True(props.TryAdd(defaults["Retries"]));
            Assert.Equal(3, props.count);
            Assert.True(props.ContainsKey("Retries"));
            Assert.Equal(3, props.GetInt("Retries"));

            PropCollection model = section.ModelList.Get("ModelA").PropertyList;
            Assert.Throws<InvalidOperationException>(() => model.ImportDict(defaults, importRule.addOrFail));
            model.ImportDict(defaults, importRule.addOrReplace);
            Assert.Equal(3, model.GetInt("Retries"));
            Assert.Throws<ArgumentException>(() => model.ImportDict(defaults));
        }
    }
}
