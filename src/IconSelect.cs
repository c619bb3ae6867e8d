using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WMAIO.WSystem;

namespace WMAIOTodayPluginTest
{
    /// <summary>
    /// Lists the programs to add an icon for. selectedIndex is the confirmed program's index in
    /// the list, or -1 when the dialog closes without one.
    /// </summary>
    public class IconSelect : Form
    {
        public int selectedIndex = -1;

        private ListBox _programs = new ListBox();

        public IconSelect()
        {
            Text = "Add icon";
            ClientSize = new Size(200, 240);
            _programs.SetBounds(5, 5, 190, 195);

            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(5, 205, 190, 30);
            ok.Click += delegate
            {
                selectedIndex = _programs.SelectedIndex;
                Close();
            };

            Controls.Add(_programs);
            Controls.Add(ok);
        }

        public void addIcons(List<programInfo> programs)
        {
            foreach (programInfo program in programs)
            {
                _programs.Items.Add(program.name);
            }
        }
    }
}
