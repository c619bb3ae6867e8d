// Stand-in for the WMAIO engine, which can't be had (see README.md): the icon, a picture with a
// title under it that runs its action when tapped.
using System.Drawing;

namespace WMAIO.Graphic.Objects
{
    public abstract class WMAIOIcon : WMAIOGraphicObject
    {
        public string Picture;

        private const string SelectTexture = "iconTexture";
        private const string TitleTexture = "iconTitle";
        private const string TitleFont = "iconTitle";
        private const int TitleHeight = 12;

        private string _title;
        private bool _pressed;
        private int _press;

        public WMAIOIcon(int x, int y, int width, int height, string title)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Alpha = 1;
            Visible = true;
            Selectable = true;
            _title = title;
            WMAIOBridge.core.Driver.loadFont(TitleFont, 7, FontFamily.GenericSansSerif, FontStyle.Regular, Color.White, 1);
        }

        public abstract void action();
        public abstract void checkStatus();

        public void setPicture(string name, string file, int width, int height)
        {
            WMAIOBridge.core.Driver.loadTexture(name, file, width, height);
            Picture = name;
        }

        /// <summary>
        /// Loads the selection texture that all icons share.
        /// </summary>
        public void setSelectTexture(string file, int width, int height)
        {
            WMAIOBridge.core.Driver.loadTexture(SelectTexture, file, width, height);
        }

        public void setTitleTexture(string file, int width, int height)
        {
            WMAIOBridge.core.Driver.loadTexture(TitleTexture, file, width, height);
        }

        public void seUnpressed()
        {
            _pressed = false;
        }

        /// <summary>
        /// A press inside the icon presses it; a press elsewhere drops it.
        /// </summary>
        public override bool makeSelected(int x, int y)
        {
            _pressed = x >= X && x < X + Width && y >= Y && y < Y + Height;
            _press = WMAIOMouse.Press;
            return _pressed;
        }

        /// <summary>
        /// Once the press has ended, runs the action if it ended in a tap.
        /// </summary>
        public override void makeMove()
        {
            if (_pressed && !WMAIOMouse.IsDown)
            {
                _pressed = false;
                if (WMAIOMouse.TappedPress == _press)
                {
                    action();
                }
            }
            move();
        }

        public override void draw()
        {
            WMAIOBridge.core.Driver.DrawSprite(Picture, this, 0);
            if (_pressed)
            {
                WMAIOBridge.core.Driver.DrawSprite(SelectTexture, this, 0);
            }
            if (Alpha > 0)
            {
                WMAIOBridge.core.Driver.draw(TitleTexture, new Rectangle(X, Y + Height, Width, TitleHeight), Alpha);
                WMAIOBridge.core.Driver.DrawText(TitleFont, _title, X, Y + Height);
            }
        }

        public override void move() { }
        public override void moveDrag() { }
        public override void Dispose() { }
    }
}
