/*
 * An "About" icon with fixed picture, selection and title textures; activating it shows a message
 * box.
 */
using WMAIO.Graphic.Objects;
using System.Windows.Forms;
using WMAIO.Graphic;
using WMAIO.WSystem;

namespace WMAIOTodayPluginTest
{
    public class infoIcon : WMAIOIcon
    {
        public infoIcon(int x, int y, int width, int height)
            : base(x,y,width,height,"About")
        {
            this.setPicture("icon_info", WMAIOSystem.ApplicationDir + @"\icons\icon_info.png", 128, 128);
            this.setSelectTexture(WMAIOSystem.ApplicationDir + @"\icons\sicon.png", 128, 128);
            this.setTitleTexture(WMAIOSystem.ApplicationDir + @"\icons\ic_titleb.png", 1, 1);                   
        }

        /// <summary>
        /// Loads the file as a texture under name, then points Picture at that id, replacing the
        /// picture set in the constructor.
        /// </summary>
        public void loadPNG(string name,string filePath, int width,int height)
        {
            WMAIOBridge.core.Driver.loadTexture(name, filePath, width, height);
            Picture = name;
        }



        public override void action()
        {
            // Modal, so it blocks the calling thread until dismissed.
            MessageBox.Show("WMAIO Today plugin test");
        }

        public override void checkStatus()
        {
            
        }
    }
}
