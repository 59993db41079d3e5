/*
 * Lets the user edit the lookup table's rows through the grid. _templates is the list the grid
 * shows, in the same order. Add, Change and Delete each check the entry, ask for confirmation and
 * edit _templates. UpdateTable then pushes _templates into _lookupTable, reads the list back and
 * redraws the grid. Closing asks whether to save only after such an edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Edits the templates lookup table: rows are added, changed and deleted in memory, and the
    /// table is saved to its file only when the user agrees on closing.
    /// </summary>
    public partial class TemplateLookupTableWindows : Form
    {
        private TemplatesLookupTable _lookupTable;
        private IList<Template> _templates;
        private bool _modified;

        public TemplateLookupTableWindows(TemplatesLookupTable lookupTable)
        {
            InitializeComponent();
            _lookupTable = lookupTable;
            _templates = lookupTable.ToList();
            _modified = false;
            FillGrid();
        }

        private void FillGrid()
        {
            dataGridViewTemplates.Rows.Clear();
            foreach (Template template in _templates)
            {
                dataGridViewTemplates.Rows.Add(template.RFIDTag, template.TemplateID, template.Comment);
            }
        }

        private Template SelectedTemplate()
        {
            // Grid rows are filled in _templates order, so a row index is an index into
            // _templates; the bound check returns null when the two are out of step.
            if (dataGridViewTemplates.CurrentRow == null || dataGridViewTemplates.CurrentRow.Index >= _templates.Count)
            {
                return null;
            }
            return _templates[dataGridViewTemplates.CurrentRow.Index];
        }

        /// <summary>
        /// Returns the message for an entry that can't be stored, or null. A changed row keeps its
        /// RFID tag and may keep its own template ID.
        /// </summary>
        private string CheckTemplate(string rfidTag, string templateID, Template changedTemplate)
        {
            if (rfidTag.Length == 0)
                return RFIDStrings.MissingRFIDTag;
            if (templateID.Length == 0)
                return RFIDStrings.MissingTemplateID;
            // A tag must be exactly 10 hex characters: "10D3F06031" passes, while "10D3F0623" (9
            // characters) and "10D3F0623G" fail here.
            if (rfidTag.Length != 10 || !RFID.IsStringContentHexCharsOnly(rfidTag))
                return RFIDStrings.InvalidRFIDTag;
            // Template IDs are compared as numbers by RealResult, so only digits are allowed.
            if (!templateID.All(c => c >= '0' && c <= '9'))
                return RFIDStrings.InvalidTemplateID;
            // Duplicates are looked up in _lookupTable, which UpdateTable keeps in step with
            // _templates. Only a new row is checked for a taken tag, since a changed row keeps its
            // own.
            if (changedTemplate == null && _lookupTable.CheckIfRFIDTagExists(rfidTag))
                return RFIDStrings.DuplicatedRFIDtag;
            // For a change, the ID is checked only when it differs from the row's own. Keeping
            // "012" on the row that has it passes, while taking another row's "020" fails.
            if ((changedTemplate == null || changedTemplate.TemplateID != templateID) && _lookupTable.CheckIfTemplateIDExists(templateID))
                return RFIDStrings.DuplicatedTemplateID;
            return null;
        }

        /// <summary>
        /// With an error the box only informs and the edit is refused; otherwise OK on the
        /// information box accepts it, and Cancel leaves list and table untouched.
        /// </summary>
        private bool ConfirmTemplate(string error, string information)
        {
            if (error != null)
            {
                MessageBox.Show(error, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return MessageBox.Show(information, this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK;
        }

        private void UpdateTable()
        {
            // _modified is set only here, so a refused or cancelled edit never makes closing ask
            // to save. If FromList throws, the list is not read back, the flag stays unset and the
            // grid is not redrawn.
            _lookupTable.FromList(_templates);
            _templates = _lookupTable.ToList();
            _modified = true;
            FillGrid();
        }

        private void dataGridViewTemplates_SelectionChanged(object sender, EventArgs e)
        {
            Template template = SelectedTemplate();
            if (template != null)
            {
                // With no valid row the boxes keep whatever text they had.
                textBoxRFIDTag.Text = template.RFIDTag;
                textBoxTemplateID.Text = template.TemplateID;
                textBoxComment.Text = template.Comment;
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Only the tag and the ID are trimmed; the comment is stored as typed.
            string rfidTag = textBoxRFIDTag.Text.Trim();
            string templateID = textBoxTemplateID.Text.Trim();
            if (ConfirmTemplate(CheckTemplate(rfidTag, templateID, null), RFIDStrings.AddTemplateInformation))
            {
                _templates.Add(new Template(rfidTag, templateID, textBoxComment.Text));
                UpdateTable();
            }
        }

        private void buttonChange_Click(object sender, EventArgs e)
        {
            // The tag comes from the selected row, not from the text box, so Change can't alter a
            // row's tag.
            Template template = SelectedTemplate();
            string templateID = textBoxTemplateID.Text.Trim();
            if (template != null && ConfirmTemplate(CheckTemplate(template.RFIDTag, templateID, template), RFIDStrings.ChangeTemplateInformation))
            {
                // The Template object held in _templates is edited in place before UpdateTable
                // pushes the list.
                template.TemplateID = templateID;
                template.Comment = textBoxComment.Text;
                UpdateTable();
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            Template template = SelectedTemplate();
            if (template != null &&
                MessageBox.Show(RFIDStrings.AreYouWantDeleteRow, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _templates.Remove(template);
                UpdateTable();
            }
        }

        private void TemplateLookupTableWindows_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is never cancelled here. Answering No leaves the file as it was, though
            // _lookupTable in memory already holds the accepted edits.
            if (!_modified)
            {
                return;
            }
            if (MessageBox.Show(RFIDStrings.DoYouWantToSave, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _lookupTable.Save();
                MessageBox.Show(RFIDStrings.TemplatesLookupTableSaved, this.Text);
            }
            else
            {
                MessageBox.Show(RFIDStrings.TemplatesLookupTableNotSaved, this.Text);
            }
        }
    }
}
