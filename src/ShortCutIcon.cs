/*
 * Desktop icon for a launchable shortcut: the constructor takes its title, picture and target path
 * from a programInfo record, and action() runs that path as a .lnk file through WMAIOSystem.
 */
using WMAIO.Graphic.Objects;
using WMAIO.WSystem;

namespace WMAIOTodayPluginTest
{
    public class ShortCutIcon : WMAIOIcon
    {
        private string _shortcut;

        public ShortCutIcon(int x, int y, int width, int height,programInfo info)
            : base(x, y, width, height, info.name)
        {
            this.setPicture(info.textureName, info.regIcon, 90, 90);
            this.setSelectTexture(WMAIOSystem.ApplicationDir + @"\icons\sicon.png", 128, 128);
            this.setTitleTexture(WMAIOSystem.ApplicationDir + @"\icons\ic_titleb.png", 1, 1);     

            // Only the path is kept; the other fields of info are used once above.
            _shortcut = info.path;
          
        }

        public override void action()
        {
            WMAIOSystem.RunLNKFile(_shortcut);
        }

        public override void checkStatus()
        {
            
        }
    }
}
