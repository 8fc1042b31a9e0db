/*
 * Loads and saves named application settings as child elements of a single Settings element in an
 * XML file, and can bind them to Windows Forms text boxes. SettingManager holds each setting by
 * name; Load and Save pass the Settings node to every registered setting, and each setting reads
 * or writes its own element there. Typed settings derive from CommonSetting, which finds and
 * creates those elements. Ref settings share their value through a Container, while text settings
 * keep a bound TextBox and their stored value in step.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;

using System.Windows.Forms;

namespace GARNEVIA.Settings
{
    /// <summary>
    /// Manages application settings
    /// </summary>
    public class SettingManager
    {
        /// <summary>
        /// Registered settings, keyed by the name each setting reports when it is added.
        /// </summary>
        private Dictionary<string, ISetting> settings = new Dictionary<string, ISetting>();

        /// <summary>
        /// Adds a setting to be managed
        /// </summary>
        /// <param name="setting">Setting to be added</param>
        public void Add(ISetting setting)
        {
            // Indexer assignment, so adding a second setting with the same name replaces the first
            // rather than throwing.
            settings[setting.name] = setting;
        }

        /// <summary>
        /// Load all registered settings from a xml document
        /// </summary>
        /// <param name="file">Xml file from which to load</param>
        public void Load(string file)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs referenced
            // by the file.
            document.XmlResolver = null;
            document.Load(file);

            // "//Settings" matches the first Settings element anywhere in the document, not only
            // at the root.
            XmlNode settingNode = document.SelectSingleNode("//Settings");
            if (settingNode == null)
                throw new Exception("Missing <Settings> section in " + file);

            // Every setting gets the same Settings node and looks up its own element. Each Load
            // shown returns early when no element matches, so settings absent from the file keep
            // their current values.
            foreach(KeyValuePair<string, ISetting> setting in settings)
            {
                setting.Value.Load(settingNode);
            }
        }

        /// <summary>
        /// Save all regeistered settings to an xml document
        /// </summary>
        /// <param name="file">Xml file in which to save</param>
        public void Save(string file)
        {
            // Creates or overwrites the file, writing UTF-8 with indented output.
            XmlTextWriter writer = new XmlTextWriter(file, System.Text.Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();

            // A fresh document is built on each call, so the file holds only the currently
            // registered settings, each appending one element under Settings.
            XmlDocument document = new XmlDocument();

            XmlElement root = document.CreateElement("Settings");
            document.AppendChild(root);

            foreach (KeyValuePair<string, ISetting> setting in settings)
            {
                setting.Value.Save(root);
            }

            document.Save(writer);
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Get a specific registered setting
        /// </summary>
        /// <param name="name">Name of the setting as set in the constructor</param>
        /// <returns>The setting</returns>
        public ISetting this[string name]
        {
            get
            {
                // Throws KeyNotFoundException when no setting was added under this name.
                return settings[name];
            }
        }
    }

    /// <summary>
    /// Reference holder for a value: a RefSetting and the code that assigned the container share
    /// one instance, so a loaded value is visible to both.
    /// </summary>
    public class Container<T>
    {

        public T value;

        public Container() { }
        public Container(T value) { this.value = value; }
    }

    /// <summary>
    /// Represents a setting
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Attempt to load from xml document
        /// </summary>
        /// <param name="node">&lt;Settings&gt; node in document</param>
        void Load(XmlNode node);

        /// <summary>
        /// Save to xml document
        /// </summary>
        /// <param name="node">&lt;Settings&gt; node in document</param>
        void Save(XmlNode node);

        /// <summary>
        /// Name for this setting
        /// </summary>
        string name { get; }
    }

    public abstract class CommonSetting : ISetting
    {
        protected string _name;

        public CommonSetting(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }

        #region ISetting Members

        public abstract void Load(XmlNode node);

        public abstract void Save(XmlNode node);

        #endregion

        /// <summary>
        /// Returns the first element of the given type whose name attribute equals name, or null.
        /// The "//" prefix searches the whole owning document rather than only the children of
        /// parent.
        /// </summary>
        protected XmlNode FindDefinition(XmlNode parent, string name, string type)
        {
            XmlNodeList list = parent.SelectNodes("//" + type);
            foreach (XmlNode node in list)
            {
                if (node.Attributes["name"].Value == name)
                    return node;
            }

            return null;
        }

        /// <summary>
        /// Builds an unattached element such as &lt;type name="..."/&gt;; callers fill in its
        /// content and append it themselves.
        /// </summary>
        protected XmlNode CreateDefinition(XmlDocument document, string name, string type)
        {
            XmlElement definition = document.CreateElement(type);

            XmlAttribute nameAttribute = document.CreateAttribute("name");
            nameAttribute.Value = name;
            definition.Attributes.Append(nameAttribute);

            return definition;
        }
    }

    public abstract class RefSetting<T> : CommonSetting
    {
        protected Container<T> control;

        public RefSetting(string name)
            : base(name)
        {
            // Default container so Load and Save still work if Assign is never called.
            control = new Container<T>();
        }

        /// <summary>
        /// Replaces the held container, so later loads write into the caller's instance; for
        /// example, after Assign(c), loading "True" sets c.value to true.
        /// </summary>
        public void Assign(Container<T> control)
        {
            this.control = control;
        }
    }

    public class BoolRefSetting : RefSetting<bool>
    {
        public BoolRefSetting(string name)
            : base(name)
        { }

        public override void Load(XmlNode node)
        {
            XmlNode definition = FindDefinition(node, name, "BoolRef");
            if (definition == null)
                return;

            // bool.Parse ignores case, so the "True" or "False" written by Save reads back, while
            // any other text throws FormatException.
            control.value = bool.Parse(definition.FirstChild.Value);
        }

        public override void Save(XmlNode node)
        {
            XmlNode definition = CreateDefinition(node.OwnerDocument, name, "BoolRef");
            definition.InnerXml = control.value.ToString();
            node.AppendChild(definition);
        }
    }

    public abstract class TextSetting : CommonSetting
    {
        /// <summary>
        /// Bound text box; null until Assign is called, which is why the subclass value setters
        /// check it before writing.
        /// </summary>
        protected TextBox control;

        public TextSetting(string name)
            : base(name)
        { }

        public virtual void Assign(TextBox control)
        {
            this.control = control;
        }
    }

    public class StringTextSetting : TextSetting
    {
        protected string _value;

        public StringTextSetting(string name, string value) 
            : base(name)
        { _value = value; }

        public string value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Keeps a bound box showing the stored value when it is set by code or by Load.
                if (control != null)
                    control.Text = _value;
            }
        }

        public override void Assign(TextBox control)
        {
            base.Assign(control);
            // The box shows the current value first; the handler is subscribed afterwards, so this
            // initial write is not echoed back through it.
            control.Text = value;
            control.TextChanged += new EventHandler(control_TextChanged);
        }

        private void control_TextChanged(object sender, EventArgs e)
        {
            // Each edit copies the box text straight into _value, bypassing the setter, so the box
            // is not rewritten while the user types.
            _value = control.Text;
        }

        public override void Load(XmlNode node)
        {
            XmlNode definition = FindDefinition(node, name, "StringText");
            if (definition == null)
                return;

            // Assigns through the property so a bound box shows the loaded text; an empty element
            // gives an empty string.
            value = definition.InnerText;
        }

        public override void Save(XmlNode node)
        {
            XmlNode definition = CreateDefinition(node.OwnerDocument, name, "StringText");
            // Setting InnerText escapes markup characters, so any string round-trips through Load.
            definition.InnerText = value;
            node.AppendChild(definition);
        }
    }

    public class IntTextSetting : TextSetting
    {
        protected int _value;

        public IntTextSetting(string name, int value)
            : base(name)
        { _value = value; }

        public int value
        {
            get { return _value; }
            set
            {
                _value = value;
                if (control != null)
                    control.Text = _value.ToString();
            }
        }

        public override void Assign(TextBox control)
        {
            base.Assign(control);
            control.Text = value.ToString();
            // Unlike the string setting, the number is read back only when the box validates, not
            // on every keystroke.
            control.Validating += new System.ComponentModel.CancelEventHandler(control_Validating);
        }

        private void control_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                _value = int.Parse(control.Text);
            }
            catch (Exception)
            {
                // Text that fails to parse, such as "12a" or a number outside the int range,
                // leaves _value unchanged and cancels validation, which keeps focus in the box.
                e.Cancel = true;
            }
        }

        public override void Load(XmlNode node)
        {
            XmlNode definition = FindDefinition(node, name, "IntText");
            if (definition == null)
                return;

            // For <IntText name="x">42</IntText> this reads 42; non-numeric text makes int.Parse
            // throw.
            value = int.Parse(definition.FirstChild.Value);
        }

        public override void Save(XmlNode node)
        {
            XmlNode definition = CreateDefinition(node.OwnerDocument, name, "IntText");
            // Save writes the decimal text from ToString, which is what Load later parses back.
            definition.InnerXml = value.ToString();
            node.AppendChild(definition);
        }
    }

    class SettingsList
    {
    }
}
