using System.Drawing;
using System.Windows.Forms;

namespace WMAIOTodayPluginTest
{
    /// <summary>
    /// Opened by a long press on the desktop. Status is 1 to delete icons, 2 to add one, and 0
    /// when closed without a choice.
    /// </summary>
    public class iconPopup : Form
    {
        public int Status = 0;

        public iconPopup(Form parent)
        {
            Owner = parent;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Text = "Icons";
            ClientSize = new Size(160, 70);

            addChoice("Delete icons", 1, 5);
            addChoice("Add icon", 2, 38);
        }

        private void addChoice(string text, int status, int y)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(5, y, 150, 28);
            button.Click += delegate
            {
                Status = status;
                Close();
            };
            Controls.Add(button);
        }
    }
}
