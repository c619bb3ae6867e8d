using System.Drawing;
using System.Windows.Forms;
using WMAIO.Graphic;

namespace WMAIOTodayPluginTest
{
    /// <summary>
    /// Main window, the size of the device's screen: the engine draws the desktop, with the About
    /// icon on its start screen, and the meter on it.
    /// </summary>
    public class Form1 : Form
    {
        private desktop _desktop;
        private infoIcon _info;

        public Form1()
        {
            Text = "WMAIO Today plugin test";
            ClientSize = new Size(240, 320);
            DoubleBuffered = true;

            WMAIOBridge.start(this);

            _desktop = new desktop(this);
            _info = new infoIcon(95, 135, 50, 50);
            _desktop.addIcon(4, _info);

            WMAIOBridge.core.add(_desktop);
            WMAIOBridge.core.add(new meter());
        }
    }
}
