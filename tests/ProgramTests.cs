/*
 * Runs the message lookup and the translation helpers against a temporary messages file that holds
 * German entries only. The language is set to German before each test and back to English after
 * it. Each test gets its own file, which Dispose deletes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace GrDemo.Tests
{
    public class ProgramTests : IDisposable
    {
        readonly string file = Path.GetTempFileName();

        public ProgramTests()
        {
            // The Lines entry holds a backslash and n, then two backslashes and n; the Long entry
            // is 600 characters.
            File.WriteAllText(file, "[Save]\nde=Speichern\n[Name]\nde=Spalte\n[Misc]\nde=Sonstiges\n"
                + "[Lines]\nde=one\\ntwo \\\\n three\n[Long]\nde=" + new string('x', 600) + "\n");
            Program.ini = file;
            Program.lang = "de";
        }

        public void Dispose()
        {
            File.Delete(file);
            Program.lang = "en";
        }

        [Fact]
        public void MsgReadsTheMessagesFile()
        {
            Assert.Equal("Speichern", Program.msg("Save"));
            Assert.Equal("", Program.msg("Missing"));
            // msg_def falls back to the key itself where msg gives an empty string.
            Assert.Equal("Missing", Program.msg_def("Missing"));
            // A backslash and n becomes a newline, while a doubled backslash becomes one
            // backslash, so the n after it stays text.
            Assert.Equal("one\ntwo \\n three", Program.msg("Lines"));
            // Values are cut to 511 characters.
            Assert.Equal(511, Program.msg("Long").Length);
        }

        [Fact]
        public void TranslateFormTranslatesEachKindAndRestoresTheOriginals()
        {
            Label label = new Label();
            label.Text = "Save";
            Button button = new Button();
            button.Text = "Save";
            Panel panel = new Panel();
            panel.Controls.Add(button);
            ListView list = new ListView();
            list.Columns.Add("Name");
            DataGridView grid = new DataGridView();
            grid.Columns.Add("name", "Name");
            ToolStripDropDownButton drop_down = new ToolStripDropDownButton("Save");
            ToolStripItem item = drop_down.DropDownItems.Add("Name");
            ToolStrip strip = new ToolStrip();
            strip.Items.Add(drop_down);
            Form form = new Form();
            form.Controls.AddRange(new Control[] { label, panel, list, grid, strip });
            Func<string[]> texts = () => new[] { label.Text, button.Text, list.Columns[0].Text, grid.Columns[0].HeaderText, drop_down.Text, item.Text };

            Program.TranslateForm(form);
            // A second pass in the same language keeps the translation.
            Program.TranslateForm(form);
            Assert.Equal(new[] { "Speichern", "Speichern", "Spalte", "Spalte", "Speichern", "Spalte" }, texts());
            // The file has no English entries, so the English texts can come back only from what
            // the first pass kept.
            Program.lang = "en";
            Program.TranslateForm(form);
            Assert.Equal(new[] { "Save", "Save", "Name", "Name", "Save", "Name" }, texts());
        }

        /// <summary>
        /// Its properties carry no Category attribute, so the PropertyGrid lists them under Misc.
        /// </summary>
        class Settings
        {
            public int Name { get; set; }
            public int Other { get; set; }
        }

        [Fact]
        public void TranslateGridItemTagsOnlyTranslatedLeaves()
        {
            PropertyGrid grid = new PropertyGrid();
            grid.SelectedObject = new Settings();
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            GridItem misc = root.GridItems["Misc"];

            Program.TranslateGridItem(root);
            // Misc has a German entry, yet the category item gets no Tag; only property leaves do.
            Assert.Null(misc.Tag);
            Assert.Equal("Name", misc.GridItems["Name"].Tag);
            // Other has no entry, so its Tag stays null.
            Assert.Null(misc.GridItems["Other"].Tag);
        }
    }
}
