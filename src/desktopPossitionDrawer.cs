/*
 * Draws the grid position indicator: one 8x8 dot per virtual screen, spaced 10 pixels apart from
 * (X, Y), with the current cell in its own texture. select splits the dots into one selected point
 * and an array of the rest, and draw renders them in two sprite calls.
 */
using WMAIO.Graphic;
using WMAIO.WSystem;

namespace WMAIOTodayPluginTest
{
    public class desktopPossitionDrawer : WMAIOGraphicObject
    {
        private WMAIOPoint[] _points;
        private WMAIOPoint[] _otherPoints;
        private WMAIOPoint _selectedPoint;

        private int _pointSpace = 10;
        private int _wCount;
        private int _hCount;

        private string _selectedTexture = "posDRnorm";
        private string _otherTexture = "posDRsele";

        public desktopPossitionDrawer(int x,int y,int wCount,int hCount,int indexW,int indexH)
        {
            X = x;
            Y = y;
            _wCount = wCount;
            _hCount = hCount;

            _points = new WMAIOPoint[wCount*hCount];

            int pointIndex = 0;

            // Dots are stored column by column: with three rows, index 3 is column 1, row 0, at (X
            // + 10, Y).
            for (int rx = 0; rx < wCount; rx++)
			{
                 for (int ry = 0; ry < hCount; ry++)
			    {
                    _points[pointIndex] = new WMAIOPoint(X+_pointSpace*rx,Y+_pointSpace*ry);
                    pointIndex++;
			    }   
			}

            // Called before the textures load; it only computes points.
            select(indexW, indexH);

            // The texture ids and files cross over: "posDRsele", drawn for unselected dots, gets
            // sc_ico.png, and "posDRnorm", the current dot, gets sc_ico_s.png.
            WMAIOBridge.core.Driver.loadTexture(_otherTexture, WMAIOSystem.ApplicationDir + @"\sc_ico.png", 8,8);
            WMAIOBridge.core.Driver.loadTexture(_selectedTexture, WMAIOSystem.ApplicationDir + @"\sc_ico_s.png", 8,8);

        }

        public void select(int indexW,int indexH)
        {
            // Both sets are rebuilt on each call: for indices (1, 1) the selected dot is (X + 10,
            // Y + 10), and the other eight go to _otherPoints in stored order.
            WMAIOPoint sp = new WMAIOPoint(X + _pointSpace * indexW, Y + _pointSpace * indexH); 
            _otherPoints = new WMAIOPoint[_wCount * _hCount - 1];
            int index = 0;

            // If no dot matches the indices, the last slot stays unset and _selectedPoint keeps its
            // old value.
            foreach (WMAIOPoint point in _points)
            {
                if (sp.x == point.x && sp.y == point.y)
                {
                    _selectedPoint = sp;
                }
                else
                {
                    _otherPoints[index] = point;
                    index++;
                }
            }

            

        }

        public override void draw()
        {
            WMAIOBridge.core.Driver.DrawSprite(_otherTexture, _otherPoints, 0);
            WMAIOBridge.core.Driver.DrawSprite(_selectedTexture, _selectedPoint, 0);
        }
        public override void move() { }
        public override void moveDrag( ) { }
        public override bool makeSelected(int x, int y) { return false; }
        public override void Dispose() { }
    }
}
