/*
 * Drives the main window and the registry helpers against the real current-user registry. xUnit
 * builds a fresh instance for each test, so the constructor and Dispose wrap every test and leave
 * the settings key deleted and the language at English. Parallel runs are turned off because the
 * tests share that key and Program's static lang and ini.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GrDemo.Tests
{
    /// <summary>
    /// These tests clear the program's settings under Program.reg_base.
    /// </summary>
    public class FormTests : IDisposable
    {
        public FormTests()
        {
            // Clears settings left by an earlier run; the false argument lets the delete pass when
            // the key does not exist.
            Dispose();
            Program.ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Demo.txt");
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Program.reg_base, false);
            Program.lang = "en";
        }

        [Fact]
        public void SavedSettingsAndLanguageShowInANewWindow()
        {
            using (Form1 form = new Form1())
            {
                // Nothing is saved yet, so SelectSaved falls back to index 0.
                Assert.Equal("COM1", form.cb_port.Text);
                form.Show();
                form.cb_port.SelectedIndex = 2;
                form.cb_speed.SelectedIndex = 4;
                form.bt_save.PerformClick();
                form.tsb_lang.DropDownItems["de"].PerformClick();
                Assert.Equal("Speichern", form.bt_save.Text);
            }
            // Reset here so that the second window can show German only by reading the language
            // that lang_Click saved.
            Program.lang = "en";
            using (Form1 form = new Form1())
            {
                Assert.Equal("COM3", form.cb_port.Text);
                Assert.Equal("115200", form.cb_speed.Text);
                Assert.Equal("Speichern", form.bt_save.Text);
                form.tsb_lang.DropDownItems["en"].PerformClick();
                Assert.Equal("Save", form.bt_save.Text);
                Assert.Equal("en", Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_lang));
            }
        }

        [Fact]
        public void RegistryReadsBackWhatIsWrittenAndEmptyForWhatIsMissing()
        {
            Assert.Equal("", Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_port));
            Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_port, 5, RegistryValueKind.DWord);
            // A DWord value comes back as the int 5, not as a string.
            Assert.Equal(5, Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_port));
            Assert.Equal("", Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_speed));
        }
    }
}
