/*
 * 
 * WMAIO Today Plugin TEST
 * 
 * 
 * 
 */





using System.Windows.Forms;

using WMAIO.Graphic.Objects;
using WMAIO.Graphic;

namespace WMAIOTodayPluginTest
{
    class meter : WMAIOGraphicObject
    {
        private WMAIOPoint[] _arr;
        public meter()
        {
            Visible = true;
            Selectable = false;

            // Nine pairs of points; the line-list draw turns each pair into its own segment rather
            // than joining them.
            _arr = new WMAIOPoint[18];

            // Each step writes a 5-pixel horizontal segment at x = a * 10, y = a * 50; the last, a
            // = 16, runs from (160, 800) to (165, 800).
            for (int a = 0; a < _arr.Length; a += 2)
            {
                _arr[a] = new WMAIOPoint(a * 10, a * 50, System.Drawing.Color.Black);
                _arr[a + 1] = new WMAIOPoint(a * 10 + 5, a * 50, System.Drawing.Color.Black);
            }
        }
        public override void draw()
        {
            WMAIOBridge.core.Driver.DrawLine(_arr, WMAIOPrimitives.ePrimitiveLineList);
        }
        public override void move() { }
        public override void moveDrag() { }
        public override bool makeSelected(int x, int y) { return false; }
        public override void Dispose() { }
    }
}
