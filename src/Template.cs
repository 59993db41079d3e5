using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// One row of the templates lookup table, mapping an RFID tag to a template ID with a comment.
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Template with RFID tag, template and comment.
        /// </summary>
        public Template()
        {
            RFIDTag = String.Empty;
            TemplateID = String.Empty;
            Comment = String.Empty;
        }
        /// <summary>
        /// Template constructor - sets RFID tag, template and comment.
        /// </summary>
        /// <param name="rfidTag">given RFID tag</param>
        /// <param name="templateID">template ID</param>
        /// <param name="comment">comment</param>
        public Template(String rfidTag, String templateID, String comment)
        {
            RFIDTag = rfidTag;
            TemplateID = templateID;
            Comment = comment;
        }

        /// <summary>
        /// Creates XmlElement from template.
        /// </summary>
        /// <returns>XElement of object Template.</returns>
        public XElement ToXElement()
        {
            // The XML shape is <template rfid_tag="..." template_id="..." comment="..."/>.
            // FromXElement reads the same names, so renaming a constant breaks files that were
            // already saved.
            return new XElement(TEMPLATE_XML_NAME,
                new XAttribute(RFID_XML_ATTR, this.RFIDTag),
                new XAttribute(TEMPLATE_ID_XML_ATTR, this.TemplateID),
                new XAttribute(COMMENT_XML_ATTR, this.Comment));
        }
        /// <summary>
        /// Creates Template from XElement.
        /// </summary>
        /// <param name="element">XElement with RFID, template and comment.</param>
        /// <returns>Template.</returns>
        public static Template FromXElement(XElement element)
        {
            // Throws NullReferenceException if any of the three attributes is missing.
            return new Template()
            {
                RFIDTag = element.Attribute(RFID_XML_ATTR).Value,
                TemplateID = element.Attribute(TEMPLATE_ID_XML_ATTR).Value,
                Comment = element.Attribute(COMMENT_XML_ATTR).Value
            };
        }
        /// <summary>
        /// Compares if all RFIDTag, Template and Comment are equal.
        /// It will be used for Distinct method.
        /// </summary>
        /// <param name="obj">Template to compare</param>
        /// <returns>returns true if equal</returns>
        public override bool Equals(object obj)
        {
            Template tempTemplate = obj as Template;
            if (tempTemplate == null)
            {
                return false;
            }

            // Ordinal, case-sensitive comparison of all three fields. A null field on this
            // instance throws.
            if (this.TemplateID.Equals(tempTemplate.TemplateID) &&
                this.RFIDTag.Equals(tempTemplate.RFIDTag) &&
                this.Comment.Equals(tempTemplate.Comment))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets harsh code from the same three fields that Equals compares.
        /// </summary>
        /// <returns>harsh code.</returns>
        public override int GetHashCode()
        {
            // Consistent with Equals, so hash-based operations such as Distinct treat
            // equal-valued templates as one.
            return Tuple.Create(this.TemplateID, this.RFIDTag, this.Comment).GetHashCode();
        }

        /// <summary>
        /// Gets and sets RFID tag.
        /// </summary>
        public String RFIDTag { get; set; }
        /// <summary>
        /// Gets and sets template ID.
        /// </summary>
        public String TemplateID { get; set; }
        /// <summary>
        /// Gets and sets comment.
        /// </summary>
        public String Comment { get; set; }

        /// <summary>
        /// Xml attribute name corresponded to RFID tag in XmlElement.
        /// </summary>
        private const String RFID_XML_ATTR = "rfid_tag";
        /// <summary>
        /// Xml attribute name corresponded to Template ID in XmlElement.
        /// </summary>
        private const String TEMPLATE_ID_XML_ATTR = "template_id";
        /// <summary>
        /// Xml attribute name corresponded to Comment in XmlElement.
        /// </summary>
        private const String COMMENT_XML_ATTR = "comment";

        /// <summary>
        /// Xml Element tag name.
        /// </summary>
        public const String TEMPLATE_XML_NAME = "template";
    }
}
