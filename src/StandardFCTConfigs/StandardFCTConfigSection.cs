using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Xml;

namespace StandardFCTConfigs
{
    /// <summary>
    /// standard definition for FCT Config File Section
    /// defines the attributes of the config section <FCTConfigSection> in app.config
    /// </summary>
    public class FCTConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Root of the custom section. modelList is required, so loading fails if the section has
        /// no model list; defaults and fixtures may be absent.
        /// </summary>
        [ConfigurationProperty("modelList", IsRequired = true)]
        public ModelCollection ModelList
        {
            get { return ((ModelCollection)this["modelList"]); }
        }
        /// <summary>
        /// Returning false keeps the loaded section writable, so limits and properties can be
        /// changed at run time.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }
        /// <summary>
        /// Section-wide defaults, which callers can merge with the limits and properties of a
        /// specific model or fixture.
        /// </summary>
        [ConfigurationProperty("DefaultLimits", IsRequired = false)]
        public LimitElementCollection Limits
        {
            get { return ((LimitElementCollection)this["DefaultLimits"]); }
        }
        [ConfigurationProperty("DefaultProperties", IsRequired = false)]
        public PropCollection PropertyList
        {
            get { return ((PropCollection)this["DefaultProperties"]); }
        }
        [ConfigurationProperty("fixtureList", IsRequired = false)]
        public FixtureDataCollection FixtureList
        {
            get { return (FixtureDataCollection)this["fixtureList"]; }
        }
    }
    
    /// <summary>
    /// Fixtures keyed by fixID, read from "fixture" child elements.
    /// </summary>
    [ConfigurationCollection(typeof(FixtureDataElement), AddItemName = "fixture")]
    public class FixtureDataCollection : ConfigurationElementCollection
    {
        public FixtureDataCollection()
        {
            AddElementName = "fixture";
        }
        public override bool IsReadOnly()
        {
            return false;
        }
        /// <summary>
        /// The setter removes any element at the index, then inserts the new one at that position.
        /// </summary>
        public FixtureDataElement this[int index]
        {
            get { return (FixtureDataElement)BaseGet(index); }
            set
            {
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }
        /// <summary>
        /// The setter drops any existing fixture with this ID, then adds the new one under its own
        /// FixtureID key.
        /// </summary>
        public FixtureDataElement this[string ID]
        {
            get { return (FixtureDataElement)BaseGet(ID); }
            set
            {
                if (BaseGet(ID) != null)
                    BaseRemove(ID);
                BaseAdd(value);
            }
        }
        /// <summary>
        /// returns the FixtureDataElement within the collection that matches the ID parameter
        /// </summary>
        /// <param name="fixID"></param>
        /// <returns></returns>
        public bool tryGet(string fixID,out FixtureDataElement fixData)
        {
            // Collects every key so that a missing ID can be detected without looking it up
            // directly.
            String[] keys = new string[Count];

            for (int i = 0; i < Count; i++)
                keys[i] = (string)BaseGetKey(i);

            // The out value is a fresh, empty element when the ID is missing, never null.
            fixData = new FixtureDataElement();
            if (keys.Contains(fixID))
            {
                fixData = (FixtureDataElement)BaseGet(fixID);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Throws ArgumentNullException for a null ID and KeyNotFoundException for an unknown one.
        /// The dictionary returned is a copy of the fixture's properties.
        /// </summary>
        public Dictionary<string, string> GetPropertyDict(string fixID)
        {
            if (fixID == null)
                throw new ArgumentNullException("fixID must not be null");
            if (BaseGet(fixID) == null)
                throw new KeyNotFoundException("fixID: " + fixID + " Not Found in fixture list");

            return ((FixtureDataElement)BaseGet(fixID)).PropertyList.GetPropertyDict();
        }
        /// <summary>
        /// On an unknown ID, returns false with an empty dictionary. A null ID still throws.
        /// </summary>
        public bool TryGetPropertyDict(string fixID, out Dictionary<string, string> dict)
        {
            if (fixID == null)
                throw new ArgumentNullException("fixID must not be null");
            dict = new Dictionary<string, string>();
            
            if (BaseGet(fixID) == null)
                return false;
            else
            {
                
                dict = ((FixtureDataElement)BaseGet(fixID)).PropertyList.GetPropertyDict();
                return true;
            }
        }

        /// <summary>
        /// Same rules as GetPropertyDict, but returns a copy of the fixture's limits.
        /// </summary>
        public Dictionary<string, double> GetLimitDict(string fixID)
        {
            if (fixID == null)
                throw new ArgumentNullException("fixID must not be null");
            if (BaseGet(fixID) == null)
                throw new KeyNotFoundException("fixture: " + fixID + " Not Found in fixture list");

            return ((FixtureDataElement)BaseGet(fixID)).Limits.GetLimitDict();


        }
        /// <summary>
        /// On an unknown ID, returns false with an empty dictionary. A null ID still throws.
        /// </summary>
        public bool TryGetLimitDict(string fixID,out Dictionary<string,double> dict)
        {
            if (fixID == null)
                throw new ArgumentNullException("fixID must not be null");
            dict = new Dictionary<string, double>();
            if(BaseGet(fixID) == null)
            {
                return false;
            }
            else
            {
                dict = ((FixtureDataElement)BaseGet(fixID)).Limits.GetLimitDict();
                return true;
            }
        }
        protected override ConfigurationElement CreateNewElement()
        {
            return new FixtureDataElement();
        }

        /// <summary>
        /// The fixID attribute is the key, so two fixtures with the same ID cannot both be loaded.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((FixtureDataElement)element).FixtureID;
        }
    }
    public class FixtureDataElement : ConfigurationElement
    {
        /// <summary>
        /// Required key attribute that identifies the fixture.
        /// </summary>
        [ConfigurationProperty("fixID", DefaultValue = "", IsKey = true, IsRequired = true)]
        public string FixtureID
        {
            get { return (string)this["fixID"]; }
            set { this["fixID"] = value; }
        }
        public override bool IsReadOnly()
        {
            return false;
        }
        [ConfigurationProperty("propertyList", IsRequired = false)]
        public PropCollection PropertyList
        {
            get { return ((PropCollection)this["propertyList"]); }
        }
        [ConfigurationProperty("limits", IsRequired = false)]
        public LimitElementCollection Limits
        {
            get { return ((LimitElementCollection)this["limits"]); }
        }

    }
    /// <summary>
    /// Models keyed by name, read from "model" child elements.
    /// </summary>
    [ConfigurationCollection(typeof(ModelDataElement), AddItemName = "model")]
    public class ModelCollection : ConfigurationElementCollection
    {
        public override bool IsReadOnly()
        {
            return false;
        }
        public ModelCollection()
        {
            AddElementName = "model";

        }


        /// <summary>
        /// The setter removes any element at the index, then inserts the new one at that position.
        /// </summary>
        public ModelDataElement this[int index]
        {
            get { return (ModelDataElement)BaseGet(index); }
            set
            {
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }
   
        /// <summary>
        /// given model name return the correct model if it is present in the file else retursn a bool false
        /// if not found
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public bool tryGet(string modelName,out ModelDataElement ModelOut )
        {

            // Builds the key list first so that an unknown name gives false instead of a lookup on
            // a missing key.
            String[] keys = new string[Count];

            for (int i = 0; i < Count; i++)
                keys[i] = (string)BaseGetKey(i);

            // The out value is an empty element when the name is missing, never null.
            ModelOut = new ModelDataElement();
            if (keys.Contains(modelName))
            {
                ModelOut = (ModelDataElement)BaseGet(modelName);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// returns the Model data associated with model name, if not found throws a KeyNotFound exception
        /// must use contains key to check if the model name is present
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public ModelDataElement Get(string modelName)
        {
            // Throws KeyNotFoundException for a name that is not present.
            String[] keys = new string[Count];

            for (int i = 0; i < Count; i++)
                keys[i] = (string)BaseGetKey(i);

            if (keys.Contains(modelName))
            {
                return (ModelDataElement)BaseGet(modelName);
            }
            else
                throw new KeyNotFoundException("Model: " + modelName + " Not Found in model list");
        }

        /// <summary>
        /// a bool function to check if modelName is present in model list return a bool, will not throw exceptions
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public bool ContainsKey(string modelName)
        {
            // Same key scan as tryGet, with no element returned.
            String[] keys = new string[Count];

            for (int i = 0; i < Count; i++)
                keys[i] = (string)BaseGetKey(i);

            if (keys.Contains(modelName))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// gets the property dictionary from a model by model name. If modelName is null, an ArgumentNull exception
        /// will be thrown, if the modelName is not in the modelList, then a KeyNotFoundException will
        /// @be thrown
        /// </summary>
        /// <param name="modelName"> determines which model's property will be used to make the dictionary</param>
        /// <returns></returns>
        public Dictionary<string, string> GetPropertyDict(string modelName)
        {
            if (modelName == null)
                throw new ArgumentNullException("modelName must not be null");
            if (BaseGet(modelName) == null)
                throw new KeyNotFoundException("Model: " + modelName + " Not Found in model list");

            return ((ModelDataElement)BaseGet(modelName)).PropertyList.GetPropertyDict();
        }

        /// <summary>
        /// On an unknown name, returns false with an empty dictionary. A null name still throws.
        /// </summary>
        public bool TryGetPropertyDict(string modelName, out Dictionary<string, string> dict)
        {
            if (modelName == null)
                throw new ArgumentNullException("modelName must not be null");
            dict = new Dictionary<string, string>();
            if (BaseGet(modelName) == null)
                return false;
            else
            {
                dict = ((ModelDataElement)BaseGet(modelName)).PropertyList.GetPropertyDict();
                return true;
            }
        }

        /// <summary>
        /// gets the limits as a string, double dictionary from a model by model name. If modelName is null, an ArgumentNull exception
        /// will be thrown, if the modelName is not in the modelList, then a KeyNotFoundException will
        /// @be thrown
        /// </summary>
        /// <param name="modelName"> determines which model's property will be used to make the dictionary</param>
        /// <returns>a string, double dictionary</returns>
        public Dictionary<string, double> GetLimitDict(string modelName)
        {
            if (modelName == null)
                throw new ArgumentNullException("modelName must not be null");
            if (BaseGet(modelName) == null)
                throw new KeyNotFoundException("Model: " + modelName + " Not Found in model list");

            return ((ModelDataElement)BaseGet(modelName)).Limits.GetLimitDict();
        }
        /// <summary>
        /// On an unknown name, returns false with an empty dictionary. A null name still throws.
        /// </summary>
        public bool TryGetLimitDict(string modelName, out Dictionary<string, double> dict)
        {
            if (modelName == null)
                throw new ArgumentNullException("modelName must not be null");
            dict = new Dictionary<string, double>();
            if (BaseGet(modelName) == null)
            { return false; }
            else
            {
                dict = ((ModelDataElement)BaseGet(modelName)).Limits.GetLimitDict();
                return true;
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ModelDataElement();
        }

        /// <summary>
        /// The name attribute is the key, so model names must be unique within the list.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ModelDataElement)element).ModelName;
        }


    }
    public class ModelDataElement : ConfigurationElement
    {
        /// <summary>
        /// Required key attribute that identifies the model.
        /// </summary>
        [ConfigurationProperty("name", DefaultValue = "", IsKey = true, IsRequired = true)]
        public string ModelName
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }
        public override bool IsReadOnly()
        {
            return false;
        }
        [ConfigurationProperty("propertyList", IsRequired = false)]
        public PropCollection PropertyList
        {
            get { return ((PropCollection)this["propertyList"]); }
        }
        [ConfigurationProperty("limits", IsRequired = false)]
        public LimitElementCollection Limits
        {
            get { return ((LimitElementCollection)this["limits"]); }
        }


    }

    /// <summary>
    /// Limits read from "limit" elements. All lookups and edits go through a name-to-value
    /// dictionary that is filled after loading.
    /// </summary>
    [ConfigurationCollection(typeof(LimitElement), AddItemName = "limit")]

    public class LimitElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Working copy of the limits. Add, replace and import change only this dictionary, not the
        /// underlying configuration elements.
        /// </summary>
        Dictionary<string, double> _hiddenDictionary = new Dictionary<string, double>();
        /// <summary>
        /// Counts entries in the working dictionary, including limits added in code.
        /// </summary>
        public int GetCount()
        {
            return _hiddenDictionary.Count;
        }
        public bool ContainsKey(string key)
        {
            return _hiddenDictionary.ContainsKey(key);
        }
        public LimitElementCollection()
        {

            AddElementName = "limit";
        }
        public override bool IsReadOnly()
        {
            return false;
        }
        /// <summary>
        /// adds a new limit to the collection, limit name and value must be non null
        /// will throw and exception if the limit name is already present in the data.
        /// </summary>
        /// <param name="limitName">name of limit to be added</param>
        /// <param name="value">the value associated with the new limit</param>
        public void Add(string limitName, double value)
        {
            if (limitName == null)
                throw new ArgumentNullException("limitName must not be null");
            if (BaseGet(limitName) != null ||
                _hiddenDictionary.ContainsKey(limitName))
                throw new InvalidOperationException("A Limit with the limitName: " + limitName + " Already exists in the collection");

            _hiddenDictionary.Add(limitName, value);

        }
        /// <summary>
        /// adds a new to the collection by specifing the new limit element, the new imit must not match any 
        /// existing limits already in the colleciton. Throws an exception if the limit already exists
        /// </summary>
        /// <param name="limit"></param>
        public void Add(LimitElement limit)
        {
            if (limit == null)
                throw new ArgumentNullException("limit object must not be null");
            if (BaseGet(limit.LimitName) != null ||
                _hiddenDictionary.ContainsKey(limit.LimitName))
                throw new InvalidOperationException("A Limit with the limitName: " + limit.LimitName + " Already exists in the collection");

            _hiddenDictionary.Add(limit.LimitName, limit.Value);
        }
        /// <summary>
        /// adds a new item to the colleciton by specifing the limit Name and value. If the 
        /// limit already exists, then false is returned and true if the limit is successfully added.
        /// </summary>
        /// <param name="limitName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool TryAdd(string limitName, double value)
        {
            if (limitName == null)
                throw new ArgumentNullException("Key must not be null");
            if (BaseGet(limitName) != null ||
                       _hiddenDictionary.ContainsKey(limitName))
                return false;

            _hiddenDictionary.Add(limitName, value);
            return true;
        }
        /// <summary>
        /// adds a new limit to the collection explicity by specifing the limit object. If the limit already exists
        /// false is returned and the limit is not added
        /// </summary>
        /// <param name="limit"></param>
        /// <returns></returns>
        public bool TryAdd(LimitElement limit)
        {
            if (limit == null)
                throw new ArgumentNullException("limit object must not be null");
            if (BaseGet(limit.LimitName) != null ||
                       _hiddenDictionary.ContainsKey(limit.LimitName))
                return false;

            _hiddenDictionary.Add(limit.LimitName, limit.Value);
            return true;
        }
        /// <summary>
        /// adds a new limit to the collection, but will instead replace a limit if one with the name
        /// already exists in the limit data
        /// </summary>
        /// <param name="newLimit"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void AddOrReplace(LimitElement newLimit)
        {
            if (newLimit == null)
                throw new ArgumentNullException("newLimit must not be null");
            if (_hiddenDictionary.ContainsKey(newLimit.LimitName))
            {
                _hiddenDictionary.Remove(newLimit.LimitName);

            }
            _hiddenDictionary.Add(newLimit.LimitName, newLimit.Value);
        }

        /// <summary>
        /// adds a new limit to the collection, but will instead replace a limit the limit name
        /// already exists in the limit collection
        /// </summary>
        /// <param name="limitName"></param>
        /// <param name="value"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void AddOrReplace(string limitName, double value)
        {
            if (limitName == null)
                throw new ArgumentNullException("limitName must not be null");

            if (_hiddenDictionary.ContainsKey(limitName))
            {
                _hiddenDictionary.Remove(limitName);
            }
            _hiddenDictionary.Add(limitName, value);
        }

        /// <summary>
        /// returns limit value given the limit name, Throws the correct exception if it is not found
        /// </summary>
        /// <param name="limitName"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException"></exception>
        public double GetValue(string limitName)
        {
            if (limitName == null)
                throw new ArgumentNullException("limitName must not be null");
            if (_hiddenDictionary.ContainsKey(limitName))
            {
                return _hiddenDictionary[limitName];
            }
            else
            {
                throw new KeyNotFoundException("Limit Name " + limitName + " Not Found in model data");
            }
        }
        /// <summary>
        /// A Bool function to a get a limit by name, returns false if the limit is not
        /// found otherwiser true if a value is successfully found
        /// </summary>
        /// <param name="limitName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public bool TryGetValue(string limitName, out double value)
        {
            if (limitName == null)
                throw new ArgumentNullException("Limit must not be null");
            if (_hiddenDictionary.ContainsKey(limitName))
            {
                value = _hiddenDictionary[limitName];
                return true;
            }
            else
            {
                value = 0;
                return false;
            }
        }

        /// <summary>
        /// Index access reads the loaded configuration elements, not the working dictionary, so
        /// limits added in code are not reachable by index.
        /// </summary>
        public LimitElement this[int index]
        {
            get { return (LimitElement)BaseGet(index); }
            set
            {
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new LimitElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((LimitElement)element).LimitName;
        }
        /// <summary>
        /// Fills the working dictionary once the elements are loaded. Dictionary.Add throws if two
        /// limit names are equal.
        /// </summary>
        protected override void PostDeserialize()
        {
            base.PostDeserialize();
            for (int i = 0; i < Count; i++)
            {
                _hiddenDictionary.Add(this[i].LimitName, this[i].Value);
            }
        }
        /// <summary>
        /// returns a dictionary of the limits by their names and values
        /// this dictionary is a COPY of the data stored in the _hidenDictionary, so no changes
        /// to the limits will be propagated to settings file. Rather use the Add and AddOrReplace functions
        /// to change the parameters of the limits.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, double> GetLimitDict()
        {
            return new Dictionary<string, double>(_hiddenDictionary);
        }
        
        /// <summary>
        /// returns a dictionary of the limits by their name and value, where key = limitName and value = LimitValue
        /// the dictionary is a copy of the data so any changes to the dictionary will not be propagated to the 
        /// settings file.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string,double> ExportDict()
        {
            return new Dictionary<string, double>(_hiddenDictionary);
        }
        /// <summary>
        /// Adds the limits to the collection specified in the dictionary. Will throw errors
        /// given conflicting data, to avoid throwing errors and have data replaced given duplicate keys
        /// use the addOrReplace import rule. To ignore duplicate keys
        /// use the addOrSkip import rule
        /// </summary>
        /// <param name="dict"></param>
        public void ImportDict(Dictionary<string,double> dict)
        {
            foreach(string key in dict.Keys)
            {
                _hiddenDictionary.Add(key, dict[key]);
            }
        }
        /// <summary>
        /// Overloaded version of import dictionary method, specify use of the importRule enum to use the
        /// automatic error handeling of duplicate keys
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="flag"></param>
        public void ImportDict(Dictionary<string,double> dict,importRule flag)
        {
            foreach(string key in dict.Keys)
            {
                switch (flag)
                {
                    case importRule.addOrFail:
                        Add(key, dict[key]);
                        break;
                    case importRule.addOrReplace:
                        AddOrReplace(key, dict[key]);
                        break;
                    case importRule.addOrSkip:
                        TryAdd(key, dict[key]);
                        break;
                }
            }

        }
        
    }

    /// <summary>
    /// One named numeric limit from a "limit" element.
    /// </summary>
    public class LimitElement : ConfigurationElement
    {
        [ConfigurationProperty("name", DefaultValue = "", IsKey = true, IsRequired = true)]
        public string LimitName
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Required. The string default "0" is converted to a double by the configuration system.
        /// </summary>
        [ConfigurationProperty("value", DefaultValue = "0", IsRequired = true)]
        public double Value
        {
            get { return (double)this["value"]; }
            set { this["value"] = value; }
        }

    }
    /// <summary>
    /// Typed properties. The XML element name ("intProp", "boolProp" and so on) selects the
    /// concrete class that is created.
    /// </summary>
    [ConfigurationCollection(typeof(MultiTypeProperty))]
    public class PropCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Hides the base count of loaded elements. The public lowercase count reports the working
        /// dictionary instead, which includes properties added in code.
        /// </summary>
        new protected int Count
        {
            get { return base.Count; }
        }
        public int count {
            get { return _hiddenDictionary.Count; }
        }
        public bool ContainsKey(string key)
        {
            return _hiddenDictionary.ContainsKey(key);
        }


        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((MultiTypeProperty)element).Name;
        }

        /// <summary>
        /// The parameterless overload returns null. Elements are only created through the
        /// element-name overload below.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return null;
        }

        /// <summary>
        /// Maps each supported element name to its property class. Any other name throws
        /// ConfigurationErrorsException.
        /// </summary>
        protected override ConfigurationElement CreateNewElement(string elementName)
        {
            switch (elementName)
            {
                case "intProp":
                    return new IntProperty();
                case "byteProp":
                    return new ByteProperty();
                case "sbyteProp":
                    return new SByteProperty();
                case "uintProp":
                    return new UIntProperty();
                case "shortProp":
                    return new ShortProperty();
                case "ushortProp":
                    return new UShortProperty();
                case "longProp":
                    return new LongProperty();
                case "ulongProp":
                    return new ULongProperty();
                case "boolProp":
                    return new BoolProperty();
                case "stringProp":
                    return new StringProperty();
                case "serialPortProp":
                    return new SerialPortProperty();
                case "property":
                    return new DefaultProperty();
                default:
                    throw new ConfigurationErrorsException("Unsupported element type: " + elementName);
            }
        }
        /// <summary>
        /// Must list the same names as the switch in CreateNewElement. A name in one place but not
        /// the other is either never handled here or throws when it is.
        /// </summary>
        public static string[] ValidPropTypes = { "intProp", "byteProp", "sbyteProp", "uintProp", "shortProp", "ushortProp", "longProp", "ulongProp", "boolProp", "stringProp", "serialPortProp","property"};

        /// <summary>
        /// Looks up by name among the loaded elements, not the working dictionary.
        /// </summary>
        public MultiTypeProperty this[string index]
        {
            get
            {
                return (MultiTypeProperty)BaseGet(index);
            }
        }
        /// <summary>
        /// adds a new MutiTypeProperty to the collection, must not have a name that already exists in 
        /// the collection and it must not be null.
        /// </summary>
        /// <param name="newProp"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void Add(MultiTypeProperty newProp)
        {
            if (newProp == null)
                throw new ArgumentNullException("newProp must not be null");
            if (BaseGet(newProp.Name) != null || _hiddenDictionary.ContainsKey(newProp.Name))
                throw new InvalidOperationException("A property with the name:" + newProp.Name + " already exists in the collection");

            _hiddenDictionary.Add(newProp.Name, newProp);

        }
        /// <summary>
        /// a bool returning method that adds a new MultiTypeProperty into the collection, if property name 
        /// already exists then it returns false and the prop is not added, otherwise true.
        /// </summary>
        /// <param name="newProp"></param>
        /// <returns></returns>
        public bool TryAdd(MultiTypeProperty newProp)
        {
            if (newProp == null)
                throw new ArgumentNullException("newProp must not be null");
            if (BaseGet(newProp.Name) != null || _hiddenDictionary.ContainsKey(newProp.Name))
                return false;

            _hiddenDictionary.Add(newProp.Name, newProp);
            return true;
        }
        /// <summary>
        /// adds a new MultiType property to the collection, if teh property name already exists in
        /// collection it is replaced with the newProp
        /// </summary>
        /// <param name="newProp"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void AddOrReplace(MultiTypeProperty newProp)
        {
            if (newProp == null)
                throw new ArgumentNullException("newProp must not be null");
            if (_hiddenDictionary.ContainsKey(newProp.Name))
            {
                _hiddenDictionary.Remove(newProp.Name);

            }
            _hiddenDictionary.Add(newProp.Name, newProp);
        }


        /// <summary>
        /// Working copy of the properties, keyed by name. Getters and exports read from here.
        /// </summary>
        Dictionary<string, MultiTypeProperty> _hiddenDictionary = new Dictionary<string, MultiTypeProperty>();

        /// <summary>
        /// Typed elements are not registered as the collection's item name, so they are handled
        /// here. Each one is created from its element name, filled from the reader, then added both
        /// as an element and to the dictionary. A duplicate name throws.
        /// </summary>
        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            if (ValidPropTypes.Contains(elementName))
            {
                MultiTypeProperty prop = (MultiTypeProperty)CreateNewElement(elementName);
                prop.Deserialize(reader);
                this.BaseAdd(prop);
                _hiddenDictionary.Add(prop.Name, prop);
                return true;
            }
            else
            {
                return base.OnDeserializeUnrecognizedElement(elementName, reader);
            }

        }
        /// <summary>
        /// Uses the typed value when the property is a ByteProperty. Otherwise it tries an unboxing
        /// cast, and if that fails it parses the value's text. For example, "200" parses to 200. An
        /// unknown name throws KeyNotFoundException.
        /// </summary>
        public byte GetByte(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(ByteProperty) == prop.GetType())
            {
                return ((ByteProperty)(prop)).ByteValue;
            }
            else
            {
                try
                {
                    return (byte)prop.getValue();
                }
                catch (Exception e)
                {
                    return byte.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// Same lookup order as GetByte, for sbyte values.
        /// </summary>
        public sbyte GetSbyte(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(SByteProperty) == prop.GetType())
            {
                return ((SByteProperty)(prop)).SbyteValue;
            }
            else
            {
                try
                {
                    return (sbyte)prop.getValue();
                }
                catch (Exception e)
                {
                    return sbyte.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// Same lookup order as GetByte, for short values.
        /// </summary>
        public short GetShort(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(ShortProperty) == prop.GetType())
            {
                return ((ShortProperty)(prop)).ShortValue;
            }
            else
            {
                try
                {
                    return (short)prop.getValue();
                }
                catch (Exception e)
                {
                    return short.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// Same lookup order as GetByte, for ushort values.
        /// </summary>
        public ushort GetUShort(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(UShortProperty) == prop.GetType())
            {
                return ((UShortProperty)(prop)).UShortValue;
            }
            else
            {
                try
                {
                    return (ushort)prop.getValue();
                }
                catch (Exception e)
                {
                    return ushort.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// Same lookup order as GetByte, for int values. For example, a stringProp holding "42"
        /// falls back to parsing and returns 42.
        /// </summary>
        public int GetInt(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(IntProperty) == prop.GetType())
            {
                return ((IntProperty)(prop)).IntValue;
            }
            else
            {
                try
                {
                    return (int)prop.getValue();
                }
                catch (Exception e)
                {
                    return int.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// Same lookup order as GetByte, for uint values.
        /// </summary>
        public UInt32 GetUInt(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(UIntProperty) == prop.GetType())
            {
                return ((UIntProperty)(prop)).UIntValue;
            }
            else
            {
                try
                {
                    return ((UInt32)prop.getValue());
                }
                catch (Exception e)
                {
                    return UInt32.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// Same lookup order as GetByte, for long values.
        /// </summary>
        public Int64 GetLong(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(LongProperty) == prop.GetType())
            {
                return ((LongProperty)(prop)).LongValue;
            }
            else
            {
                try
                {
                    return (Int64)prop.getValue();
                }
                catch (Exception e)
                {
                    return Int64.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// Same lookup order as GetByte, for ulong values.
        /// </summary>
        public UInt64 GetULong(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(ULongProperty) == prop.GetType())
            {
                return ((ULongProperty)(prop)).ULongValue;
            }
            else
            {
                try
                {
                    return (UInt64)prop.getValue();
                }
                catch (Exception e)
                {
                    return UInt64.Parse(prop.getValue().ToString());
                }
            }
        }
        /// <summary>
        /// StringProperty and DefaultProperty return their stored string. Any other type returns
        /// its value as text, for example "255" for a ByteProperty.
        /// </summary>
        public string GetString(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(StringProperty) == prop.GetType())
            {
                return ((StringProperty)(prop)).StringValue;
            }
            else if (typeof(DefaultProperty) == prop.GetType())
            {
                return ((DefaultProperty)(prop)).StringValue;
            }
            else
            {
               
                return prop.getValue().ToString();
            }
        }
        /// <summary>
        /// A non-bool property is matched on its lowercased text. "true" is tested first, so any
        /// text containing "true" returns true. Text containing neither word throws.
        /// </summary>
        public bool GetBool(string name)
        {
            bool hasValue = _hiddenDictionary.TryGetValue(name, out MultiTypeProperty prop);
            if (!hasValue)
            {
                throw new KeyNotFoundException("property Name " + name + " Not Found");
            }
            if (typeof(BoolProperty) == prop.GetType())
            {
                return ((BoolProperty)(prop)).BoolValue;
            }
            else
            {
                if (prop.getValue().ToString().ToLower().Contains("true"))
                {
                    return true;
                }
                else if (prop.getValue().ToString().ToLower().Contains("false"))
                {
                    return false;
                }
                else
                    throw new Exception("could not parse boolean value from property:" + name);
            }
        }
        /// <summary>
        /// Always returns text, through GetString.
        /// </summary>
        public string GetValue(string name)
        {
            return GetString(name);
        }

        /// <summary>
        /// returns the property dictonary.
        /// priomary use is to combine the default list properties with the 
        /// fixture or model list specific properties
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetPropertyDict()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // Takes a snapshot of the keys before the loop, so the loop does not depend on the
            // live key collection.
            string[] keys = _hiddenDictionary.Keys.ToArray();
            
            foreach(string name in keys)
            {
                // Reads from the working dictionary, so properties added, imported or replaced in
                // code show with their current values.
                dict.Add( name,_hiddenDictionary[name].getValue().ToString());
            }

            return dict;

        }
        /// <summary>
        /// returns a dictionary of the properties by their names and values
        /// this dictionary is a COPY of the data stored in the _hidenDictionary, so no changes
        /// to the properties will be propagated to settings file. Rather use the Add and AddOrReplace functions
        /// to change the properties.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, MultiTypeProperty> ExportDict()
        {
            return new Dictionary<string, MultiTypeProperty>(_hiddenDictionary);
        }
        /// <summary>
        /// Adds the properties to the collection specified in the dictionary. Will throw errors
        /// given conflicting data, to avoid throwing errors and have data replaced given duplicate keys
        /// use the addOrReplace import rule. To ignore duplicate keys
        /// use the addOrSkip import rule
        /// </summary>
        /// <param name="dict"></param>
        public void ImportDict(Dictionary<string, MultiTypeProperty> dict)
        {
            foreach (string key in dict.Keys)
            {
                _hiddenDictionary.Add(key, dict[key]);
            }
        }
        /// <summary>
        /// Overloaded version of import dictionary method, specify use of the importRule enum to use the
        /// automatic error handeling of duplicate keys
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="flag"></param>
        public void ImportDict(Dictionary<string, MultiTypeProperty> dict, importRule flag)
        {
            foreach (string key in dict.Keys)
            {
                switch (flag)
                {
                    case importRule.addOrFail:
                        Add(dict[key]);
                        break;
                    case importRule.addOrReplace:
                        AddOrReplace(dict[key]);
                        break;
                    case importRule.addOrSkip:
                        TryAdd(dict[key]);
                        break;
                }
            }
        }
    }
    
    /// <summary>
    /// Base class for typed properties. Every subclass is named through the required "name"
    /// attribute and returns its parsed value boxed by getValue.
    /// </summary>
    public abstract class MultiTypeProperty : ConfigurationElement,IMultiTypeProp
    {
        const string NameAttribute = "name";
        public abstract object getValue();
         [ConfigurationProperty(NameAttribute, IsRequired = true)]
        public string Name
        {
            get
            {
                return (string)this[NameAttribute];
            }
        }
        /// <summary>
        /// Makes the protected DeserializeElement available to PropCollection, so it can fill
        /// elements that it created itself.
        /// </summary>
        internal void Deserialize(XmlReader reader)
        {
            base.DeserializeElement(reader, false);
        }
    }
    /// <summary>
    /// Byte property. The text is either "0x" followed by hex digits or plain decimal, for example
    /// "0xA2" gives 162 and "255" gives 255.
    /// </summary>
    public class ByteProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "byteValue";
        public Byte ByteValue
        {
            get
            {
                // The prefix check is case-sensitive, so "0X" is read as decimal.
                if (_byteValue.StartsWith("0x"))
                {
                    String value = _byteValue.Remove(0, 2);
                    try
                    {
                        return byte.Parse(value, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch (Exception e)
                    {
                        // Wraps the parse error so the message names the element that is formatted
                        // wrongly.
                        throw new Exception("Configuration element " + this.Name + " is formatted incorrectly, must be valid byte of form 0xA2 or 255", e);
                    }
                }
                else
                {
                    try
                    {
                        return byte.Parse(_byteValue);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Configuration element " + this.Name + " is formatted incorrectly, must be valid byte of form 0xFF or 255", e);
                    }
                }
            }
        }
        /// <summary>
        /// Raw attribute text. It is parsed every time ByteValue is read.
        /// </summary>
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private String _byteValue
        {
            get
            {
                return (string)this[ValueAttribute];
            }
            set
            {
                //if we get here the property was read with no issue, no exception was thrown
                //this means that the property is properly defiend & we can set it
                if (value.StartsWith("0x"))
                {
                    String v = value.Remove(0, 2);
                    byte.Parse(v, System.Globalization.NumberStyles.HexNumber);
                }
                else
                {
                    byte.Parse(value);
                }

                this[ValueAttribute] = value;
            }

        }
        public override object getValue()
        {
            return ByteValue;

        }
    }
    /// <summary>
    /// Signed byte property with the same hex or decimal rules. In the hex branch, values above
    /// 0x7F parse as negative, for example "0xFF" gives -1.
    /// </summary>
    public class SByteProperty : MultiTypeProperty
    {
        private const string ValueAttribute = "sbyteValue";
        public SByte SbyteValue
        {
            get
            {
                if (_sByteValue.StartsWith("0x"))
                {
                    String value = _sByteValue.Remove(0, 2);
                    try
                    {
                        return sbyte.Parse(value, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Configuration element " + this.Name + " is formatted incorrectly, must be valid byte of form 0xA2 or 255", e);
                    }
                }
                else
                {
                    try
                    {
                        return sbyte.Parse(_sByteValue);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Configuration element " + this.Name + " is formatted incorrectly, must be valid byte of form 0xFF or 255", e);
                    }
                }
            }
        }
        /// <summary>
        /// Raw attribute text. It is parsed every time SbyteValue is read.
        /// </summary>
        [ConfigurationProperty(ValueAttribute, IsRequired = true)]
        private String _sByteValue
        {
            get
            {
                return (string)this[ValueAttribute];
            }
            set
            {
                //if we get here the property was read with no issue, no exception was thrown
                //this means that the property is properly defiend & we can set it
                if (value.StartsWith("0x"))
                {
                    String v = value.Remove(0, 2);
                    sbyte.Parse(v, System.Globalization.NumberStyles.HexNumber);
                }
                else
                {
                    sbyte.Parse(value);
                }

                this[ValueAttribute] = value;
            }

        }
        public override object getValue()
        {
            return SbyteValue;

        }
    }
}
