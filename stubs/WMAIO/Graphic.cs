// Stand-in for the WMAIO engine, which can't be had (see README.md): the graphic objects, points
// and effects that the program uses, with no animation.
using System.Drawing;

namespace WMAIO.Graphic
{
    /// <summary>
    /// Anything the engine moves and draws every frame.
    /// </summary>
    public abstract class WMAIOGraphicObject
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float Alpha { get; set; }
        public bool Visible { get; set; }
        public bool Dragable { get; set; }
        public bool Selectable { get; set; }
        public bool Selected { get; set; }
        public bool ThreadLock { get; set; }

        public abstract void draw();
        public abstract void move();
        public abstract void moveDrag();
        public abstract bool makeSelected(int x, int y);
        public abstract void Dispose();

        /// <summary>
        /// The frame's work for this object.
        /// </summary>
        public virtual void makeMove()
        {
            move();
        }
    }

    public class WMAIOPoint
    {
        public int x;
        public int y;
        public Color color;

        public WMAIOPoint(int x, int y)
            : this(x, y, Color.Black)
        {
        }

        public WMAIOPoint(int x, int y, Color color)
        {
            this.x = x;
            this.y = y;
            this.color = color;
        }
    }

    public enum WMAIOPrimitives
    {
        ePrimitiveLineList
    }

    /// <summary>
    /// Effects set their end value at once.
    /// </summary>
    public class WMAIOEffect
    {
        public void MoveDynamic(WMAIOGraphicObject obj, int x, int y, int time)
        {
            obj.X = x;
            obj.Y = y;
        }

        public void Fade(WMAIOGraphicObject obj, float alpha, int time)
        {
            obj.Alpha = alpha;
        }
    }
}

namespace WMAIO.Graphic.Objects
{
    /// <summary>
    /// Bounds and Alpha for the driver to draw a texture at; draws nothing itself.
    /// </summary>
    public class WMAIOdummyObj : WMAIOGraphicObject
    {
        public override void draw() { }
        public override void move() { }
        public override void moveDrag() { }
        public override bool makeSelected(int x, int y) { return false; }
        public override void Dispose() { }
    }
}
