/*
 * Drives the driver's dialogs on the UI thread that Cell runs. A test opens a dialog without
 * waiting, fills its text boxes and clicks a button, then answers every message box in the order
 * the code raises them, asserting on each box's text. One test edits the table from the main
 * window and checks the saved XML and that the driver then reads a tag from it. Another builds the
 * editor on a table held in memory to walk every refusal, and two check Help and About.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Dranolix.OpenCIM.DeviceDrivers.Tests
{
    /// <summary>The lookup table editor, Help and About (jobs 8, 9, 10).</summary>
    public class DialogTests
    {
        /// <summary>
        /// Sets the current cell as a click would, so SelectionChanged copies that row's fields
        /// into the editor's text boxes.
        /// </summary>
        static void Select(Form editor, int row)
        {
            var grid = Cell.Find<DataGridView>(editor, "dataGridViewTemplates");
            // The grid is refilled only after the confirmation's box has closed.
            Cell.WaitFor(() => Cell.OnUI(() => grid.Rows.Count > row ? grid : null));
            Cell.OnUI(() =>
            {
                grid.CurrentCell = grid.Rows[row].Cells[0];
                return 0;
            });
        }

        [Fact]
        public void EditedTableIsSavedAndReloadedByTheDriver()
        {
            using (var cell = new Cell(false))
            {
                cell.OpenReader();
                cell.Start("/STANDALONE");
                // The cell was made with no rows, so no table file exists yet.
                Assert.Equal("Templates Lookup Table is empty", cell.StatusText("toolStripStatusLabelWarning"));
                cell.ClickMenu(0, 0);
                Form editor = Cell.OpenForm("TemplateLookupTableWindows");
                // A leading zero as in "012" is accepted, since the ID is only checked for digits.
                Cell.Enter(editor, "buttonAdd", "textBoxRFIDTag", "10D3F06031", "textBoxTemplateID", "012", "textBoxComment", "first");
                Assert.Equal(RFIDStrings.AddTemplateInformation, Cell.AnswerMessageBox());
                Cell.Enter(editor, "buttonAdd", "textBoxRFIDTag", "10D3F06132", "textBoxTemplateID", "020", "textBoxComment", "second");
                Cell.AnswerMessageBox();
                Select(editor, 1);
                // The tag box still shows the selected row's tag, which Change ignores anyway.
                Cell.Enter(editor, "buttonChange", "textBoxTemplateID", "021", "textBoxComment", "changed");
                Assert.Equal(RFIDStrings.ChangeTemplateInformation, Cell.AnswerMessageBox());
                // The expected file below shows that row 0 is the first tag, so deleting it leaves
                // only the changed second row.
                Select(editor, 0);
                Cell.Enter(editor, "buttonDelete");
                Assert.Equal(RFIDStrings.AreYouWantDeleteRow, Cell.AnswerMessageBox(DialogResult.Yes));
                // Close carries DialogResult.Cancel, which closes the form. Since edits were
                // accepted, FormClosing asks to save, then reports that the table was saved.
                Cell.Enter(editor, "buttonClose");
                Assert.Equal(RFIDStrings.DoYouWantToSave, Cell.AnswerMessageBox(DialogResult.Yes));
                Assert.Equal(RFIDStrings.TemplatesLookupTableSaved, Cell.AnswerMessageBox());

                // Each saved row's attribute values are joined with commas for comparison.
                var saved = XElement.Load(cell.TablePath).Elements("template").Select(row =>
                    String.Join(",", row.Attributes().Select(attribute => attribute.Value)));
                Assert.Equal(new[] { "10D3F06132,021,changed" }, saved);
                // The driver has reloaded the table and reopened the reader.
                Cell.WaitFor(() => cell.StatusText("toolStripStatusLabelWarning") == "" ? cell : null);
                cell.Reader("tag", "10D3F06132");
                // Log strips the time stamp, leaving the tag paired with its changed ID 021.
                cell.WaitForLog("listBoxDeviceLog", " 10D3F06132  021");
            }
        }

        [Fact]
        public void EditorRefusesMissingInvalidAndDuplicatedEntries()
        {
            // This file is never written: no edit is accepted, so closing does not call Save.
            var table = new TemplatesLookupTable(Path.Combine(Path.GetTempPath(), "unused.xml"));
            table.FromList(new[] { new Template("10D3F06031", "012", ""), new Template("10D3F06132", "020", "") }.ToList());
            // The editor's controls must be made on the UI thread; OpenForm then waits for the
            // window to appear.
            Cell.Later(() => new TemplateLookupTableWindows(table).Show());
            Form editor = Cell.OpenForm("TemplateLookupTableWindows");
            // Each entry is tag, ID and expected message. Each entry fails only one check:
            // "10D3F06031" with "013" passes the format checks and fails on the taken tag.
            var refused = new[]
            {
                new[] { "", "013", RFIDStrings.MissingRFIDTag },
                new[] { "10D3F06233", "", RFIDStrings.MissingTemplateID },
                new[] { "10D3F0623", "013", RFIDStrings.InvalidRFIDTag },
                new[] { "10D3F0623G", "013", RFIDStrings.InvalidRFIDTag },
                new[] { "10D3F06233", "13a", RFIDStrings.InvalidTemplateID },
                new[] { "10D3F06031", "013", RFIDStrings.DuplicatedRFIDtag },
                new[] { "10D3F06233", "012", RFIDStrings.DuplicatedTemplateID },
            };
            foreach (string[] entry in refused)
            {
                Cell.Enter(editor, "buttonAdd", "textBoxRFIDTag", entry[0], "textBoxTemplateID", entry[1]);
                Assert.Equal(entry[2], Cell.AnswerMessageBox());
            }
            // A changed row may keep its own template ID, but not take another row's.
            Select(editor, 0);
            Cell.Enter(editor, "buttonChange", "textBoxTemplateID", "020");
            Assert.Equal(RFIDStrings.DuplicatedTemplateID, Cell.AnswerMessageBox());
            Cell.Enter(editor, "buttonChange", "textBoxTemplateID", "012");
            // Cancel leaves the row and _modified as they were, which is why closing later asks
            // nothing.
            Assert.Equal(RFIDStrings.ChangeTemplateInformation, Cell.AnswerMessageBox(DialogResult.Cancel));
            Assert.Equal(2, table.Count());
            // A list with a duplicated template ID is refused, and the table keeps its rows.
            Assert.Throws<ArgumentException>(() => table.FromList(new[] { new Template("10D3F06233", "030", ""), new Template("10D3F06334", "030", "") }.ToList()));
            Assert.Equal(2, table.Count());
            // Templates with equal fields are one to Distinct.
            Assert.Single(new[] { new Template("10D3F06031", "012", ""), new Template("10D3F06031", "012", "") }.Distinct());
            // Nothing was changed, so closing asks nothing.
            Cell.OnUI(() => { editor.Close(); return 0; });
            // A form opened with Show is disposed as soon as it closes.
            Assert.True(Cell.OnUI(() => editor.IsDisposed));
        }

        [Fact]
        public void HelpWithoutTheManualTellsWhy()
        {
            using (var cell = new Cell(false))
            {
                // The test runner's folder, the program's folder here, holds no manual.
                cell.Start("/SIMULATION");
                cell.ClickMenu(1, 0);
                Assert.Equal("Cannot find the specified file", Cell.AnswerMessageBox());
            }
        }

        [Fact]
        public void AboutShowsTheDriversAndTheCellSoftwaresVersions()
        {
            using (var cell = new Cell(false))
            {
                cell.Start("/SIMULATION");
                cell.ClickMenu(1, 1);
                Form about = Cell.OpenForm("AboutForm");
                // The label is "Version " followed by the driver assembly's version.
                Assert.Equal("Version 4.4.0.0", Cell.OnUI(() => Cell.Find<Label>(about, "labelVersion").Text));
                Assert.Equal("OpenCIM version 0.0 (stand-in), 0000", Cell.OnUI(() => Cell.Find<Label>(about, "labelCIMVersion").Text));
                Cell.Enter(about, "buttonOK");
                // OK carries DialogResult.OK, which closes the dialog; the test waits until it is
                // hidden.
                Cell.WaitFor(() => Cell.OnUI(() => about.Visible) ? null : about);
            }
        }
    }
}
