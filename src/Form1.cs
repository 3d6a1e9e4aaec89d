using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GrDemo
{
    /// <summary>
    /// Main window: the serial port and speed settings, the language and the help file.
    /// </summary>
    class Form1 : Form
    {
        internal ComboBox cb_port = new ComboBox();
        internal ComboBox cb_speed = new ComboBox();
        internal Button bt_save = new Button();
        internal ToolStripDropDownButton tsb_lang = new ToolStripDropDownButton("Language");

        public Form1()
        {
            InitializeComponent();
            string saved_lang = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_lang).ToString();
            if (saved_lang.Length > 0) Program.lang = saved_lang;
            SelectSaved(cb_port, Program.reg_port);
            SelectSaved(cb_speed, Program.reg_speed);
            Program.TranslateForm(this);
        }

        void InitializeComponent()
        {
            Text = "Demo";
            ClientSize = new System.Drawing.Size(260, 120);

            // The language code is kept in Name, since the translation helpers take Tag.
            tsb_lang.DropDownItems.Add("English", null, lang_Click).Name = "en";
            tsb_lang.DropDownItems.Add("Deutsch", null, lang_Click).Name = "de";
            ToolStrip ts = new ToolStrip();
            ts.Items.Add(tsb_lang);
            ts.Items.Add("Help", null, help_Click);

            for (int i = 1; i <= 8; i++) cb_port.Items.Add(new cb_list("COM" + i, i));
            foreach (int speed in new int[] { 9600, 19200, 38400, 57600, 115200 }) cb_speed.Items.Add(new cb_list(speed.ToString(), speed));
            cb_port.DropDownStyle = cb_speed.DropDownStyle = ComboBoxStyle.DropDownList;
            bt_save.Text = "Save";
            bt_save.Click += save_Click;

            TableLayoutPanel panel = new TableLayoutPanel();
            panel.Dock = DockStyle.Fill;
            panel.ColumnCount = 2;
            panel.Controls.AddRange(new Control[] { NewLabel("Port"), cb_port, NewLabel("Speed"), cb_speed, bt_save });
            // The tool strip is added last so that it docks first, above the panel.
            Controls.Add(panel);
            Controls.Add(ts);
        }

        static Label NewLabel(string text)
        {
            Label l = new Label();
            l.Text = text;
            l.AutoSize = true;
            l.Anchor = AnchorStyles.Left;
            return l;
        }

        /// <summary>
        /// Selects the item whose value is saved under value_name, or the first when none matches.
        /// </summary>
        static void SelectSaved(ComboBox cb, string value_name)
        {
            string saved = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, value_name).ToString();
            cb.SelectedIndex = 0;
            foreach (cb_list item in cb.Items)
                if (item.Value.ToString() == saved) cb.SelectedItem = item;
        }

        /// <summary>
        /// WriteRegistry lets exceptions reach its caller: they are shown here.
        /// </summary>
        static void Save(string value_name, object value, RegistryValueKind kind)
        {
            try
            {
                Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, value_name, value, kind);
            }
            catch (Exception ex)
            {
                Program.Error(ex.Message);
            }
        }

        void save_Click(object sender, EventArgs e)
        {
            Save(Program.reg_port, ((cb_list)cb_port.SelectedItem).Value, RegistryValueKind.DWord);
            Save(Program.reg_speed, ((cb_list)cb_speed.SelectedItem).Value, RegistryValueKind.DWord);
        }

        void lang_Click(object sender, EventArgs e)
        {
            string code = ((ToolStripItem)sender).Name;
            // Nothing changes when the language is already chosen.
            if (code == Program.lang) return;
            Program.lang = code;
            Save(Program.reg_lang, code, RegistryValueKind.String);
            Program.TranslateForm(this);
        }

        void help_Click(object sender, EventArgs e)
        {
            // help_path does not check the file: it is checked here.
            string path = Program.help_path();
            if (!File.Exists(path))
            {
                Program.Error(string.Format(Program.msg_def("Help file {0} not found."), path));
                return;
            }
            try
            {
                Process.Start(path);
            }
            catch (Exception ex)
            {
                Program.Error(ex.Message);
            }
        }
    }
}
