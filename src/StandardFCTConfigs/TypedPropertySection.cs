/*
 * Defines configuration elements that each read one typed value from a configuration attribute and
 * return it boxed through the overridden getValue of the MultiTypeProperty base. Every numeric
 * type keeps the attribute as raw text and re-parses it on each read: text starting with "0x" is
 * parsed as hexadecimal after the prefix is removed, and any other text is parsed as decimal.
 * Parse failures on read are rethrown as a general Exception that names the element and keeps the
 * original as the inner exception. The bool and string types cast the indexer value directly, and
 * the serial port type fills in defaults for missing or out-of-range settings.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO.Ports;

namespace StandardFCTConfigs
{
    /// <summary>
    /// Typed properties allow us to make sure that a configuration has well formed
    /// properties
    /// </summary>


    #region Typed Property types

    public class ShortProperty : MultiTypeProperty
    {
        /// <summary>
        /// Serves as both the attribute name in the configuration file and the indexer key, so the
        /// attribute on the next line and every indexer access must use this same constant.
        /// </summary>
        private const string ValueAttribute = "shortValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private string _shortValue
        {
            get { return (string)this[ValueAttribute]; }
            // Validates by parsing and discarding the number; a FormatException or
            // OverflowException leaves the stored text unchanged.
            set
            {
                // The prefix check is case-sensitive, so "0X1F" takes the decimal branch and fails
                // to parse.
                if (value.StartsWith("0x"))
                {
                    string hexOut = value.Remove(0, 2);
                    // Hex text is read as a raw 16-bit pattern, so "0x8000" yields -32768 and
                    // "0xFFFF" yields -1, while "0x10000" overflows; a minus sign is not accepted
                    // in this branch.
                    Int16.Parse(hexOut, NumberStyles.HexNumber);
                }
                else
                {
                    // Decimal text uses the current culture and must fall within -32768 to 32767;
                    // for example, "40000" overflows.
                    Int16.Parse(value);
                }
                // Once the text parses, it is stored through the indexer as written.
                this[ValueAttribute] = value;
            }
        }
        /// <summary>
        /// Nothing is cached, so each read repeats the prefix check and parse on the stored text.
        /// </summary>
        public short ShortValue
        {
            get
            {
                if (_shortValue.StartsWith("0x"))
                {
                    string hexOut = _shortValue.Remove(0, 2);
                    // Any parse exception is caught and wrapped so the message names the
                    // configuration element, with the original exception kept as the inner
                    // exception.
                    try
                    { return Int16.Parse(hexOut, NumberStyles.HexNumber); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid short of form 0x34A2 or 2552"
                            , this.Name), e);
                    }
                }
                else
                {
                    try
                    { return Int16.Parse(_shortValue); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid short of form 0x34A2 or 2552"
                            , this.Name), e);
                    }
                }
            }
        }
        /// <summary>
        /// Boxes the parsed short, so callers that work through the base type receive an object.
        /// </summary>
        public override Object getValue()
        {
            return ShortValue;
        }
    }

    /// <summary>
    /// Follows the ShortProperty pattern with the unsigned range 0 to 65535: "0xFFFF" gives 65535
    /// and "-1" overflows.
    /// </summary>
    public class UShortProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "ushortValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private string _ushortValue
        {
            get { return (string)this[ValueAttribute]; }
            set
            {
                // The prefix check is case-sensitive, so "0X" text goes to the decimal parse.
                if (value.StartsWith("0x"))
                {
                    string hexOut = value.Remove(0, 2);
                    UInt16.Parse(hexOut, NumberStyles.HexNumber);
                }
                else
                {
                    UInt16.Parse(value);
                }
                this[ValueAttribute] = value;
            }
        }
        public ushort UShortValue
        {
            get
            {
                // The stored text is parsed again on every read, using the same prefix rule as the
                // setter.
                if (_ushortValue.StartsWith("0x"))
                {
                    string hexOut = _ushortValue.Remove(0, 2);
                    try
                    { return UInt16.Parse(hexOut, NumberStyles.HexNumber); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid ushort of form 0xFFFF or 2553",
                            this.Name), e);
                    }
                }
                else
                {
                    try
                    { return UInt16.Parse(_ushortValue); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid ushort of form 0xFFFF or 2553",
                            this.Name), e);
                    }
                }
            }
        }
        public override Object getValue()
        {
            return UShortValue;
        }
    }

    /// <summary>
    /// Follows the same text-then-parse pattern for 32-bit values; hex is read as a bit pattern, so
    /// "0xFFFFFFFF" gives -1.
    /// </summary>
    public class IntProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "intValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private string _intValue
        {
            get { return (string)this[ValueAttribute]; }
            set
            {
                if (value.StartsWith("0x"))
                {
                    string hexOut = value.Remove(0, 2);
                    // Hex parsing accepts up to eight digits and rejects a sign; "0x100000000"
                    // overflows.
                    Int32.Parse(hexOut, NumberStyles.HexNumber);
                }
                else
                {
                    Int32.Parse(value);
                }
                this[ValueAttribute] = value;
            }
        }

        public int IntValue
        {
            get
            {
                // Repeats the hex-or-decimal choice on each read, because only the raw text is
                // stored.
                if (_intValue.StartsWith("0x"))
                {
                    string hexOut = _intValue.Remove(0, 2);
                    try
                    { return Int32.Parse(hexOut, NumberStyles.HexNumber); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid int of form 0x34A34262 or 24354552",
                            this.Name), e);
                    }
                }
                else
                {
                    try
                    { return Int32.Parse(_intValue); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid int of form 0x34A34262 or 24354552",
                            this.Name), e);
                    }
                }
            }
        }

        public override object getValue()
        {
            return IntValue;
        }
    }

    /// <summary>
    /// Unsigned 32-bit variant: "0xFFFFFFFF" gives 4294967295, and negative decimal text overflows.
    /// </summary>
    public class UIntProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "uintValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private string _uintValue
        {
            get { return (string)this[ValueAttribute]; }
            set
            {
                if (value.StartsWith("0x"))
                {
                    string hexOut = value.Remove(0, 2);
                    UInt32.Parse(hexOut, NumberStyles.HexNumber);
                }
                else
                {
                    UInt32.Parse(value);
                }
                this[ValueAttribute] = value;
            }
        }
        public uint UIntValue
        {
            get
            {
                // The branch chosen here decides the number base, so "0x10" reads as 16 and "10"
                // reads as 10.
                if (_uintValue.StartsWith("0x"))
                {
                    string hexOut = _uintValue.Remove(0, 2);
                    try
                    { return UInt32.Parse(hexOut, NumberStyles.HexNumber); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid uint of form 0xFFFFFFFF or 2553223",
                            this.Name), e);
                    }
                }
                else
                {
                    try
                    { return UInt32.Parse(_uintValue); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid uint of form 0xFFFFFFFF or 2553223",
                            this.Name), e);
                    }
                }
            }
        }

        public override object getValue()
        {
            return UIntValue;
        }

    }

    /// <summary>
    /// Signed 64-bit variant; as with the smaller types, hex text with the top bit set, such as
    /// "0x8000000000000000", comes out negative.
    /// </summary>
    public class LongProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "longValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private string _longValue
        {
            get { return (string)this[ValueAttribute]; }
            set
            {
                if (value.StartsWith("0x"))
                {
                    string hexOut = value.Remove(0, 2);
                    Int64.Parse(hexOut, NumberStyles.HexNumber);
                }
                else
                {
                    Int64.Parse(value);
                }
                this[ValueAttribute] = value;
            }
        }
        public long LongValue
        {
            get
            {
                // Re-parses the stored text on each read, with parse errors wrapped so the message
                // names the element.
                if (_longValue.StartsWith("0x"))
                {
                    string hexOut = _longValue.Remove(0, 2);
                    try
                    { return Int64.Parse(hexOut, NumberStyles.HexNumber); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid long of form 0x34343434434374A2 or 25245754652",
                            this.Name), e);
                    }
                }
                else
                {
                    try
                    { return Int64.Parse(_longValue); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid long of form 0x34343434434374A2 or 25245754652",
                            this.Name), e);
                    }
                }
            }
        }
        public override object getValue()
        {
            return LongValue;
        }
    }

    /// <summary>
    /// Unsigned 64-bit variant: "0xFFFFFFFFFFFFFFFF" gives 18446744073709551615.
    /// </summary>
    public class ULongProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "ulongValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private string _ulongValue
        {
            get { return (string)this[ValueAttribute]; }
            set
            {
                if (value.StartsWith("0x"))
                {
                    string hexOut = value.Remove(0, 2);
                    UInt64.Parse(hexOut, NumberStyles.HexNumber);
                }
                else
                {
                    UInt64.Parse(value);
                }
                this[ValueAttribute] = value;
            }
        }
        public ulong ULongValue
        {
            get
            {
                // Like the other numeric types, the stored text is read again and parsed on every
                // access.
                if (_ulongValue.StartsWith("0x"))
                {
                    string hexOut = _ulongValue.Remove(0, 2);
                    try
                    { return UInt64.Parse(hexOut, NumberStyles.HexNumber); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid ulong of form 0xFFFFFFFFFFFFFFFF or 5234234234",
                            this.Name), e);
                    }
                }
                else
                {
                    try
                    { return UInt64.Parse(_ulongValue); }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format("Configuration element {0} is formatted incorrectly, must be valid ulong of form 0xFFFFFFFFFFFFFFFF or 5234234234",
                            this.Name), e);
                    }
                }
            }
        }

        public override object getValue()
        {
            return ULongValue;
        }
    }

    /// <summary>
    /// Unlike the numeric types, there is no text stage or hex handling; the indexer value is cast
    /// straight to bool.
    /// </summary>
    public class BoolProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "boolValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        public bool BoolValue { get { return (bool)this[ValueAttribute]; } }
        public override Object getValue() { return BoolValue; }
    }

    /// <summary>
    /// Returns the attribute text unchanged, with no parsing or validation.
    /// </summary>
    public class StringProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "stringValue";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        public string StringValue { get { return (string)this[ValueAttribute]; } }
        public override Object getValue() { return StringValue; }
    }



    /// <summary>
    /// Collects serial line settings in which only the baud rate is required, and substitutes
    /// defaults when the other settings are missing or out of range.
    /// </summary>
    public class SerialPortProperty : MultiTypeProperty
    {

        [ConfigurationProperty("baud", IsRequired = true)]
        public int BaudRate
        {
            get
            {
                // Returns 9600 when the indexer gives null.
                if (this["baud"] == null)
                    return 9600;
                else
                    return (int)this["baud"];
            }
        }
        [ConfigurationProperty("Parity", IsRequired = false)]
        public Parity Parity
        {
            get
            {
                // A missing parity setting reads as Parity.None.
                if (this["Parity"] == null)
                    return Parity.None;
                else
                    return (Parity)this["Parity"];
            }
        }
        [ConfigurationProperty("StopBits", IsRequired = false)]
        public StopBits StopBits
        {
            get
            {
                // StopBits.None is replaced with StopBits.One, so this getter returns StopBits.One
                // whenever the value is missing or None.
                if (this["StopBits"] == null)
                    return StopBits.One;
                else if ((StopBits)this["StopBits"] == StopBits.None)
                    return StopBits.One;
                else
                    return (StopBits)this["StopBits"];
            }
        }
        [ConfigurationProperty("DataBits", IsRequired = false)]
        public int DataBits
        {
            get
            {
                // Clamps the data bits: 2 or a missing value gives 8, 9 gives 8, and 7 stays 7.
                if (this["DataBits"] == null || (int)this["DataBits"] < 3)
                    return 8;
                else if ((int)this["DataBits"] > 8)
                    return 8;
                else
                    return (int)this["DataBits"];
            }
        }

        /// <summary>
        /// Returns a descriptive string instead of a typed value, so callers of getValue receive a
        /// string here.
        /// </summary>
        public override Object getValue()
        {
            // Each optional part is added only when its raw indexer entry is non-null, and every
            // part ends with a comma; for example, baud 9600 with parity Even and data bits 7
            // gives "Baud:9600,ParityEven,DataBits7,".
            string retVal = "Baud:" + this.BaudRate.ToString() + ",";
            if (this["Parity"] != null)
                retVal = retVal + "Parity" + this.Parity.ToString() + ",";
            if (this["StopBits"] != null)
                retVal = retVal + "StopBits" + this.StopBits.ToString() + ",";
            if (this["DataBits"] != null)
                retVal = retVal + "DataBits" + this.DataBits.ToString() + ",";
            return retVal;
        }
    }


    /// <summary>
    /// Behaves like StringProperty but reads the attribute named "value", returning the text
    /// unchanged.
    /// </summary>
    public class DefaultProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "value";
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        public string StringValue { get { return (string)this[ValueAttribute]; } }
        public override Object getValue() { return StringValue; }
    }

#endregion

}
