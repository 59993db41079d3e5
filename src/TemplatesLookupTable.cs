/*
 * Holds templates in memory keyed by TemplateID, filled from or written back to an XML file whose
 * root holds one "template" element per entry. Load and Save both use _dataFilePath, which the
 * parameterless constructor leaves empty, so it must be set before either is called. Lookups go by
 * ID directly or by scanning all entries for an RFID tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Dranolix.OpenCIM.DeviceDrivers
{
	public class TemplatesLookupTable
	{
        public string _dataFilePath;

		private IDictionary<string, Template> _collection;

		public TemplatesLookupTable()
		{
            _dataFilePath = string.Empty;
			_collection = new Dictionary<string, Template>();
		}

		public TemplatesLookupTable(string dataFilePath)
		{
			_dataFilePath = dataFilePath;
			_collection = new Dictionary<string, Template>();
		}

		public void Load()
		{
			XElement doc = XElement.Load(_dataFilePath);

			var query = from x in doc.Elements("template")
						select Template.FromXElement(x);

			// A duplicate TemplateID in the file makes ToDictionary throw, and the previously
			// loaded templates are kept.
			_collection = query.ToDictionary(x => x.TemplateID);
		}

		public IList<Template> ToList()
		{
			return _collection.Values.OrderBy(x => x.TemplateID).ToList();
		}

		public void FromList(IList<Template> list)
		{
			// ToDictionary throws on a duplicate TemplateID before _collection is replaced, so the
			// loaded templates stay as they were.
			_collection = list.ToDictionary(x => x.TemplateID);
		}

        public void Save()
        {
            // Elements are written in TemplateID order, the same order ToList returns, so a given
            // set of templates always saves in the same order.
            var xtemplates = from template in _collection.OrderBy(template => template.Value.TemplateID) select template.Value.ToXElement();

			var doc = new XElement("templates");

			doc.Add(xtemplates);

			doc.Save(_dataFilePath);
		}

		public bool CheckIfTemplateIDExists(string templateID)
		{
			return _collection.ContainsKey(templateID);
		}

		public bool GetTemplateInfo(string templateID, out Template template)
		{
			return _collection.TryGetValue(templateID, out template);
		}

		public bool GetTemplateInfoByRFIDTag(string rfidTag, out Template template)
		{
			var query = from templ in _collection where templ.Value.RFIDTag == rfidTag select templ;

			// If several templates share the tag, the first one the dictionary enumerates is
			// returned.
			if (query.Count() > 0)
			{
				var arr = query.ToArray<KeyValuePair<string, Template>>();
				template = arr[0].Value;
				return true;
			}
			else
			{
				// A miss yields an empty placeholder template rather than null.
				template = new Template("", "", "");
				return false;
			}
		}

		public bool CheckIfRFIDTagExists(string rfidTag)
		{
			var query = from template in _collection where template.Value.RFIDTag == rfidTag select template;

			if (query.Count() > 0)
				return true;
			else
				return false;
		}

		public int Count()
		{
			return _collection.Count;
		}
	}
}
