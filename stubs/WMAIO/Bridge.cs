// Stand-in for the WMAIO engine, which can't be had (see README.md): the engine bound to the main
// window, drawing with GDI+ on every frame of a WinForms timer and fed by the window's mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace WMAIO.Graphic
{
    public static class WMAIOBridge
    {
        public static WMAIOCore core;
        public static WMAIOScreen Screen;

        /// <summary>
        /// Binds the engine to the main window and starts its frames.
        /// </summary>
        public static void start(Form form)
        {
            Screen = new WMAIOScreen();
            Screen.width = form.ClientSize.Width;
            Screen.height = form.ClientSize.Height;
            core = new WMAIOCore(form);
        }
    }

    public class WMAIOScreen
    {
        public int width;
        public int height;
    }

    public class WMAIOCore
    {
        public WMAIODriver Driver = new WMAIODriver();
        public bool Pause;

        private Form _form;
        private List<WMAIOGraphicObject> _objects = new List<WMAIOGraphicObject>();
        private Timer _timer = new Timer();

        internal WMAIOCore(Form form)
        {
            _form = form;
            form.Paint += new PaintEventHandler(paint);
            form.MouseDown += new MouseEventHandler(mouseDown);
            form.MouseMove += delegate(object sender, MouseEventArgs e) { WMAIOMouse.moveTo(e.X, e.Y); };
            form.MouseUp += delegate(object sender, MouseEventArgs e) { WMAIOMouse.release(e.X, e.Y); };
            form.FormClosed += new FormClosedEventHandler(closed);

            _timer.Interval = 30;
            _timer.Tick += new EventHandler(frame);
            _timer.Start();
        }

        /// <summary>
        /// Hands the engine an object to move and draw, after those it holds.
        /// </summary>
        public void add(WMAIOGraphicObject obj)
        {
            _objects.Add(obj);
        }

        private void frame(object sender, EventArgs e)
        {
            if (Pause)
            {
                return;
            }

            foreach (WMAIOGraphicObject obj in _objects)
            {
                obj.move();
            }
            _form.Invalidate();
        }

        private void paint(object sender, PaintEventArgs e)
        {
            Driver.graphics = e.Graphics;
            foreach (WMAIOGraphicObject obj in _objects)
            {
                obj.draw();
            }
            Driver.graphics = null;
        }

        private void mouseDown(object sender, MouseEventArgs e)
        {
            WMAIOMouse.press(e.X, e.Y);
            foreach (WMAIOGraphicObject obj in _objects)
            {
                if (obj.Selectable)
                {
                    obj.makeSelected(e.X, e.Y);
                }
            }
        }

        private void closed(object sender, FormClosedEventArgs e)
        {
            _timer.Stop();
            foreach (WMAIOGraphicObject obj in _objects)
            {
                obj.Dispose();
            }
        }
    }

    /// <summary>
    /// Named textures and fonts, drawn onto the window while the engine paints it.
    /// </summary>
    public class WMAIODriver
    {
        internal Graphics graphics;

        private Dictionary<string, Bitmap> _textures = new Dictionary<string, Bitmap>();
        private Dictionary<string, Font> _fonts = new Dictionary<string, Font>();
        private Dictionary<string, Color> _fontColors = new Dictionary<string, Color>();

        /// <summary>
        /// Loads the image scaled to width x height; a missing file loads blank.
        /// </summary>
        public void loadTexture(string name, string file, int width, int height)
        {
            string path = file.Replace('\\', Path.DirectorySeparatorChar);
            Bitmap texture = new Bitmap(width, height);
            if (File.Exists(path))
            {
                using (Image image = Image.FromFile(path))
                {
                    texture = new Bitmap(image, width, height);
                }
            }
            _textures[name] = texture;
        }

        public void loadFont(string name, int size, FontFamily family, FontStyle style, Color color, int quality)
        {
            _fonts[name] = new Font(family, size, style);
            _fontColors[name] = color;
        }

        /// <summary>
        /// Draws the texture at the object's bounds.
        /// </summary>
        public void DrawSprite(string texture, WMAIOGraphicObject obj, int flags)
        {
            draw(texture, new Rectangle(obj.X, obj.Y, obj.Width, obj.Height), obj.Alpha);
        }

        public void DrawSprite(string texture, WMAIOPoint point, int flags)
        {
            Bitmap bitmap;
            if (_textures.TryGetValue(texture, out bitmap))
            {
                draw(texture, new Rectangle(point.x, point.y, bitmap.Width, bitmap.Height), 1);
            }
        }

        public void DrawSprite(string texture, WMAIOPoint[] points, int flags)
        {
            foreach (WMAIOPoint point in points)
            {
                DrawSprite(texture, point, flags);
            }
        }

        public void DrawText(string font, string text, int x, int y)
        {
            if (graphics != null)
            {
                using (Brush brush = new SolidBrush(_fontColors[font]))
                {
                    graphics.DrawString(text, _fonts[font], brush, x, y);
                }
            }
        }

        /// <summary>
        /// A line list: one segment per pair of points, in the points' colour.
        /// </summary>
        public void DrawLine(WMAIOPoint[] points, WMAIOPrimitives type)
        {
            for (int a = 0; graphics != null && a + 1 < points.Length; a += 2)
            {
                using (Pen pen = new Pen(points[a].color))
                {
                    graphics.DrawLine(pen, points[a].x, points[a].y, points[a + 1].x, points[a + 1].y);
                }
            }
        }

        internal void draw(string texture, Rectangle bounds, float alpha)
        {
            Bitmap bitmap;
            if (graphics == null || alpha <= 0 || !_textures.TryGetValue(texture, out bitmap))
            {
                return;
            }

            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix33 = Math.Min(alpha, 1);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                graphics.DrawImage(bitmap, bounds, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
