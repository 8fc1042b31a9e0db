/*
 * Saves and restores a LoaderDisplay's file name, table name and column flags as a "Loader"
 * definition inside an XML settings node. Assign must be called before Load or Save, since both
 * work through the stored control. Load gathers the FileName, TableName and Column entries and
 * passes them to the control's Restore only when all are present. Save writes the control's
 * current state back in the same layout, so its output can be read by Load.
 */
using System;
using System.Xml;
using System.Collections;
using GARNEVIA.Forms;
using System.Collections.Generic;

namespace GARNEVIA.Settings.Special {
	
	public class LoaderSetting : CommonSetting {
		
		protected LoaderDisplay control;
		
		public LoaderSetting(string name) : base(name) {}

		public virtual void Assign(LoaderDisplay control) {
			this.control = control;
		}

		public override void Load(XmlNode node) {
			XmlNode definition = base.FindDefinition(node, this.name, "Loader");
			if (definition == null) {
				return;
			}

			IEnumerator elements = definition.GetEnumerator();
			XmlNode element;
			
			String filename = null;
			String tablename = null;
			List<LoaderColumn> columns = new List<LoaderColumn>();
			
			while (elements.MoveNext()) {
				element = (XmlNode) elements.Current;
				switch(element.Name) {
					case "FileName"		: filename					= element.FirstChild.Value; break;
					case "TableName"	: tablename					= element.FirstChild.Value; break;
					case "Columns"		:
						XmlNodeList columnList = element.SelectNodes("Column");
						foreach (XmlNode columnNode in columnList) { 
							LoaderColumn column = new LoaderColumn();
							column.name		= columnNode.Attributes["name"  ].Value;
							// The ignore and result flags count as true only for the exact value
							// "yes"; an absent attribute or any other value gives false.
							column.ignore	= columnNode.Attributes["ignore"] != null && columnNode.Attributes["ignore"].Value == "yes";
							column.result	= columnNode.Attributes["result"] != null && columnNode.Attributes["result"].Value == "yes";
							columns.Add(column);
						}
						break;
				}
			}

			// More than one column is required, so a definition with a single column restores
			// nothing and the control keeps its current state.
			if (filename != null && tablename != null && columns.Count > 1) {
				control.Restore(filename, tablename, columns);
			}
		}

		public override void Save(XmlNode node) {
			// An empty file name means nothing has been loaded, so no Loader definition is written
			// at all.
			if (control.filename == "") {
				return;
			}

			XmlNode definition = base.CreateDefinition(node.OwnerDocument, this.name, "Loader");
			
			XmlNode filename	 = node.OwnerDocument.CreateElement("FileName");
			filename.InnerText	 = control.filename;
			definition.AppendChild(filename);
			
			XmlNode tablename	 = node.OwnerDocument.CreateElement("TableName");
			tablename.InnerText	 = control.tablename;
			definition.AppendChild(tablename);

			XmlNode columns = node.OwnerDocument.CreateElement("Columns");
			XmlNode column;
			XmlAttribute att_name;
			XmlAttribute att_ignore;
			XmlAttribute att_result;
			foreach (LoaderColumn c in control.columns) {
				column = node.OwnerDocument.CreateElement("Column");
				att_name	 = node.OwnerDocument.CreateAttribute("name");
				att_name.Value = c.name;
				column.Attributes.Append(att_name);
				// A false flag is written as no attribute, which Load reads back as false, so the
				// flags survive a save and load.
				if (c.ignore) {
					att_ignore	 = node.OwnerDocument.CreateAttribute("ignore");
					att_ignore.Value = "yes";
					column.Attributes.Append(att_ignore);
				}
				if (c.result) {
					att_result	 = node.OwnerDocument.CreateAttribute("result");
					att_result.Value = "yes";
					column.Attributes.Append(att_result);
				}
				columns.AppendChild(column);
			}
			definition.AppendChild(columns);

			node.AppendChild(definition);
		}
	}
}
