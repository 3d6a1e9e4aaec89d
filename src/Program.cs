/*
 * Holds the program's shared helpers and its entry point. UI strings are read through the Win32
 * profile-string API from a text file beside the executable, with each message as a section and
 * the current language code as the key. The translate helpers walk a control tree, tool strips,
 * list view columns and grid columns, and replace their text with those strings. Each item's
 * untranslated text is kept in its Tag, so a later pass after lang changes looks up the original
 * text again. Registry read and write wrappers and the start of Form1 round it out.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace GrDemo
{
    static class Program
    {
        /// <summary>
        /// Language code used as the key inside each section of the strings file, and part of the
        /// help file name; a change affects only later msg and translate calls.
        /// </summary>
        public static string lang = "en";
        /// <summary>
        /// The executable's folder and base name with a .txt extension, for example
        /// C:\Tools\app.exe gives C:\Tools\app.txt.
        /// </summary>
        public static string ini = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".txt";

        #region Registry
        /// <summary>
        /// Subkey path, relative to whichever root key a caller passes to the registry helpers.
        /// </summary>
        public const string reg_base = @"Software\Jalnezo\Ellina";
        /// <summary>
        /// Names of values kept under reg_base.
        /// </summary>
        public const string reg_port = "Port";
        public const string reg_speed = "Speed";
        public const string reg_lang = "Language";

        /// <summary>
        /// The Unicode entry point, so non-ASCII translations read back intact.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode)]
        static public extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileInt")]
        static public extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

        #endregion

        #region Localization

        /// <summary>
        /// Looks up section name and key lang in ini through a 512-character buffer, so longer
        /// entries are cut short; a missing or empty entry gives default_value.
        /// </summary>
        public static string msg(string name, string lang, string default_value)
        {
            StringBuilder ret = new StringBuilder(512);
            GetPrivateProfileString(name, lang, string.Empty, ret, (uint)ret.Capacity, ini);
            string res = ret.ToString();
            if (res.Length == 0) res = default_value;
            // Turns the two characters backslash and n into a newline, then undoes it where a
            // backslash came before: file text a\\nb becomes a, backslash, newline, b, then the
            // literal text a\nb.
            return res.Replace("\\n", "\n").Replace("\\\n", "\\n");
        }

        public static string msg(string name)
        {
            // An empty result means no translation, which the translate helpers use to restore the
            // original text.
            return msg(name, lang, string.Empty);
        }

        public static string msg_def(string name)
        {
            // Falls back to the name itself, so the result is never empty unless the name is.
            return msg(name, lang, name);
        }

        public static string help_path()
        {
            // For lang "en" this gives the executable's folder plus ecr_mngr_en.pdf; the file is
            // not checked for existence.
            return Path.GetDirectoryName(Application.ExecutablePath) + "\\ecr_mngr_" + lang + ".pdf";
        }

        public static void Error(string msg)
        {
            // A message of exactly one space shows nothing; any other text, an empty one included,
            // opens a dialog.
            if (msg != " ")
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region Registry Functions

        /// <summary>
        /// Returns the stored object as is, so callers must convert it; a missing subkey, a missing
        /// value or any exception all give "", which looks the same as a stored empty string.
        /// </summary>
        public static object ReadRegistry(RegistryKey root_key, string path, string value)
        {
            try
            {
                using (RegistryKey r = root_key.OpenSubKey(path))
                {
                    if (r == null || r.GetValue(value) == null) return "";
                    else return r.GetValue(value);
                }
            } catch
            {
            }
            return "";
        }

        /// <summary>
        /// CreateSubKey opens the path or creates it, and exceptions are not caught here but reach
        /// the caller.
        /// </summary>
        public static void WriteRegistry(RegistryKey root_key, string path, string value_name, Object value, RegistryValueKind kind)
        {
            using (RegistryKey r = root_key.CreateSubKey(path))
            {
                r.SetValue(value_name, value, kind);
            }

        }

        #endregion

        #region Translation helpers

        /// <summary>
        /// Handles the top-level items and, for items whose type is exactly
        /// ToolStripDropDownButton, their direct dropdown items; deeper submenus and other dropdown
        /// types are not visited.
        /// </summary>
        static public void TranslateToolStrip(ToolStrip ts)
        {
            foreach (ToolStripItem tb in ts.Items)
            {
                // The lookup key is the original saved in Tag if there is one, else the current
                // text.
                string translated = msg((tb.Tag ?? tb.Text).ToString());
                if (translated.Length > 0)
                {
                    // The untranslated text is kept in Tag so it can be restored when no
                    // translation is found, and looked up again on the next pass.
                    tb.Tag = tb.Tag ?? tb.Text;
                    tb.Text = translated;
                }
                else if (tb.Tag != null) tb.Text = tb.Tag.ToString();

                // Exact type check, so subclasses are not matched.
                if (tb.GetType() == typeof(ToolStripDropDownButton))
                {
                    ToolStripDropDownButton dropdown = (ToolStripDropDownButton)tb;
                    foreach (ToolStripItem tsi in dropdown.DropDownItems)
                    {
                        translated = msg((tsi.Tag ?? tsi.Text).ToString());
                        if (translated.Length > 0)
                        {
                            tsi.Tag = tsi.Tag ?? tsi.Text;
                            tsi.Text = translated;
                        }
                        else if (tsi.Tag != null) tsi.Text = tsi.Tag.ToString();

                    }
                }
            }
        }

        /// <summary>
        /// Recurses down to leaf items; a leaf with a translation gets its label recorded in Tag,
        /// and the label itself is left unchanged.
        /// </summary>
        static public void TranslateGridItem(GridItem gi)
        {
            if (gi.GridItems.Count == 0)
            {
                string translated = msg(gi.Label);
                if (translated.Length > 0)
                {
                    gi.Tag = gi.Label;
                }
            }
            else
            {
                foreach (GridItem g in gi.GridItems)
                {
                    TranslateGridItem(g);
                }
            }
        }

        static public void TranslateForm(Control form)
        {
            // Controls are matched by exact type, so derived controls such as LinkLabel are
            // skipped.
            Type[] translatables = { typeof(Label), typeof(ListView), typeof(TabPage), typeof(RadioButton), typeof(Button), typeof(GroupBox) };
            foreach (Control c in form.Controls)
            {
                foreach (Type t in translatables)
                {
                    if (c.GetType() == t)
                    {
                        string translated = msg((c.Tag ?? c.Text).ToString());
                        if (translated.Length > 0)
                        {
                            c.Tag = c.Tag ?? c.Text;
                            c.Text = translated;
                        }
                        else if (c.Tag != null) c.Text = c.Tag.ToString();
                        // No further types need checking once one has matched.
                        break;
                    }
                }

                // Recursing into children reaches labels and buttons inside panels and tab pages
                // at any depth; the ToolStrip check below also uses exact type, so MenuStrip and
                // StatusStrip are not matched.
                if (c.Controls != null && c.Controls.Count > 0) TranslateForm(c);

                // Translate nested tool strip, list view and grid columns, if any
                if (c.GetType() == typeof(ToolStrip)) TranslateToolStrip(c as ToolStrip);

                // A ListView's own Text was handled above; here its column headers follow the same
                // Tag scheme.
                if (c.GetType() == typeof(ListView))
                {
                    ListView lv = c as ListView;
                    foreach (ColumnHeader h in lv.Columns)
                    {
                        string translated = msg((h.Tag ?? h.Text).ToString());
                        if (translated.Length > 0)
                        {
                            h.Tag = h.Tag ?? h.Text;
                            h.Text = translated;
                        }
                        else if (h.Tag != null) h.Text = h.Tag.ToString();

                    }
                }
                if (c.GetType() == typeof(DataGridView))
                {
                    DataGridView grid = c as DataGridView;
                    foreach (DataGridViewColumn h in grid.Columns)
                    {
                        // Grid columns keep their original HeaderText in Tag, not Text.
                        string translated = msg((h.Tag ?? h.HeaderText).ToString());
                        if (translated.Length > 0)
                        {
                            h.Tag = h.Tag ?? h.HeaderText;
                            h.HeaderText = translated;
                        }
                        else if (h.Tag != null) h.HeaderText = h.Tag.ToString();

                    }
                }

            }
        }

        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Runs before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks in the message loop until Form1 closes.
            Application.Run(new Form1());
        }
    }
}
