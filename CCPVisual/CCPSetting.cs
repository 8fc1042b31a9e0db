/*
 * Stores a trainer's coefficient array as a named XML definition tagged "CCP". Load reads the
 * numbers back into the trainer and Save writes them out. Both reach the trainer through the
 * control field, so Assign must be called before either of them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using GARNEVIA.Settings;

namespace CCPVisual
{
    public class CCPSetting : CommonSetting
    {
        #region Constructor: CCPSetting(string name)
        /// <summary>
        /// Trainer whose coefficients are read and written. It stays null until Assign is called,
        /// and both Save and the last step of Load use it.
        /// </summary>
        protected ITrainer control;

        public CCPSetting(string name) : base(name) { }
        #endregion

        #region Methods: Assign(ITrainer control)
        public virtual void Assign(ITrainer control)
        {
            this.control = control;
        }
        #endregion

        #region CommonSetting members: Load(XmlNode node), Save(XmlNode node)

        public override void Load(XmlNode node)
        {
            XmlNode correlationNode = FindDefinition(node, name, "CCP");
            // A missing definition or a missing Coefficients child returns early and leaves the
            // trainer's current coefficients as they were.
            if (correlationNode == null)
                return;

            // Загрузка данных по подавлению корреляций
            XmlNode coefficientsNode = correlationNode.SelectSingleNode("Coefficients");
            if (coefficientsNode == null)
                return;

            List<double> coefficients = new List<double>();
            XmlNodeList nodeList = coefficientsNode.SelectNodes("Coefficient");
            // Each value is parsed with the invariant culture, so "0.5" reads the same on any
            // locale. A Coefficients element with no children yields an empty array, not null.
            foreach (XmlNode coefficientNode in nodeList)
                coefficients.Add(Double.Parse(coefficientNode.InnerXml, CultureInfo.InvariantCulture));

            control.coefficients = coefficients.ToArray();
        }

        public override void Save(XmlNode node)
        {
            // Without coefficients nothing is appended, so no CCP definition is written at all.
            if (control.coefficients == null)
                return;

            XmlNode correlationNode = CreateDefinition(node.OwnerDocument, name, "CCP");

            // Coefficients
            XmlNode coefficientsNode = node.OwnerDocument.CreateElement("Coefficients");
            foreach (double coefficient in control.coefficients)
            {
                XmlNode coefficientNode = node.OwnerDocument.CreateElement("Coefficient");
                // The round-trip format "R" keeps enough digits for Load's Double.Parse to give
                // back the same double.
                coefficientNode.InnerXml = coefficient.ToString("R", CultureInfo.InvariantCulture);
                coefficientsNode.AppendChild(coefficientNode);
            }
            correlationNode.AppendChild(coefficientsNode);

            node.AppendChild(correlationNode);
        }
        #endregion
    }
}
