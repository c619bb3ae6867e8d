// Stand-in for the WMAIO engine, which can't be had (see README.md): the mouse, fed by the engine
// from the main window's mouse events.
using System;
using System.Windows.Forms;

namespace WMAIO
{
    public class EventTap
    {
        public int x;
        public int y;
    }

    public class EventScreenDrag
    {
        public int XForce;
        public int YForce;
    }

    public static class WMAIOMouse
    {
        public delegate void OnTapEvent(EventTap e);
        public delegate void OnDoubleTapEvent(EventTap e);
        public delegate void OnScreenDragEvent(EventScreenDrag e);

        public static event OnTapEvent OnTap;
        public static event OnDoubleTapEvent OnDoubleTap;
        public static event OnScreenDragEvent OnScreenDrag;

        /// <summary>
        /// Pixels the pointer may move in a press before the press is a drag.
        /// </summary>
        private const int DragStart = 5;

        private static volatile bool _isDown;
        private static volatile bool _dragging;
        private static int _downTick;
        private static int _downX;
        private static int _downY;
        private static int _lastTapTick;
        private static bool _lastWasTap;

        /// <summary>
        /// Number of the current press, and of the last press that ended in a tap.
        /// </summary>
        internal static int Press;
        internal static int TappedPress;

        public static bool IsDown
        {
            get { return _isDown; }
        }

        public static bool Dragging
        {
            get { return _dragging; }
        }

        /// <summary>
        /// Milliseconds since the press, while it is held.
        /// </summary>
        public static int DownTime
        {
            get { return _isDown ? Environment.TickCount - _downTick : 0; }
        }

        /// <summary>
        /// Ends the current press at once: its release taps and drags nothing.
        /// </summary>
        public static void paralyse()
        {
            _isDown = false;
        }

        internal static void press(int x, int y)
        {
            Press++;
            _downTick = Environment.TickCount;
            _downX = x;
            _downY = y;
            _dragging = false;
            _isDown = true;
        }

        internal static void moveTo(int x, int y)
        {
            if (_isDown && (Math.Abs(x - _downX) > DragStart || Math.Abs(y - _downY) > DragStart))
            {
                _dragging = true;
            }
        }

        internal static void release(int x, int y)
        {
            moveTo(x, y);
            if (!_isDown)
            {
                return;
            }
            _isDown = false;

            if (_dragging)
            {
                _lastWasTap = false;
                EventScreenDrag drag = new EventScreenDrag();
                drag.XForce = x - _downX;
                drag.YForce = y - _downY;
                if (OnScreenDrag != null)
                {
                    OnScreenDrag(drag);
                }
                return;
            }

            TappedPress = Press;
            EventTap tap = new EventTap();
            tap.x = x;
            tap.y = y;
            if (OnTap != null)
            {
                OnTap(tap);
            }

            bool doubleTap = _lastWasTap && Environment.TickCount - _lastTapTick <= SystemInformation.DoubleClickTime;
            _lastWasTap = !doubleTap;
            _lastTapTick = Environment.TickCount;
            if (doubleTap && OnDoubleTap != null)
            {
                OnDoubleTap(tap);
            }
        }
    }
}
