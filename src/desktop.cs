/*
 * Builds a paged home screen: a 1000x1000 background is split into a 3x3 grid of virtual screens,
 * each with its own linked list of icons, and only the current screen's list is drawn, moved and
 * hit-tested. A screen drag picks a neighbouring cell, and makeMove slides the background, fades
 * the icon lists and updates the dot indicator. A background thread polls the mouse for a long
 * press and opens a popup that turns on either delete mode, where tapping an icon removes it, or
 * add mode, where the next tap places a shortcut chosen from the program list.
 */
using System;
using System.Collections.Generic;
using WMAIO.Graphic;
using WMAIO.Graphic.Objects;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using WMAIO;
using WMAIO.WSystem;

namespace WMAIOTodayPluginTest
{
    public class desktop : WMAIOGraphicObject
    {
        WMAIOEffect _ef;
        WMAIOdummyObj _backMessage;
        private Thread _tThread;
        private Form _form;
        private desktopPossitionDrawer _positioner;

        /// <summary>
        /// One icon list per grid cell, indexed row * _heightScreens + column; _iconListCurrect
        /// picks the one in use.
        /// </summary>
        private LinkedList<WMAIOGraphicObject>[] _icons;
        private int _iconListCurrect;

        private int _widthScreens = 3;
        private int _heightScreens = 3;

        private int _screenWpos = 0;
        private int _screenHpos = 0;
        /// <summary>
        /// Pixels the background shifts for each grid step.
        /// </summary>
        private int _moveLength = 70;

        private string _backgroundFile = @"\pozadieplg.png";
        private string _texName = "backgr";

        private string _backMessageTexture = "iconTexture";
        private string _backMessageFont = "dwo";


        private bool _tRunning = true;

        private int _iconSize = 50;

        private ProgramsLoader _pl;


        /// <summary>
        /// Set from the long-press popup and cleared by a double tap; while true, makeSelected
        /// deletes icons that are hit.
        /// </summary>
        private bool _deleteMode = false;

        private bool _addMode = false;
        /// <summary>
        /// Index into _pl.List chosen in the selector; a negative value makes the next tap add
        /// nothing.
        /// </summary>
        private int _plIconIndexToAdd;

        WMAIOPoint _direction = new WMAIOPoint(0,0);

        public desktop(Form form)
        {

            _pl = new ProgramsLoader();

            WMAIOMouse.OnDoubleTap += new WMAIOMouse.OnDoubleTapEvent(WMAIOMouse_OnDoubleTap);
            WMAIOMouse.OnTap += new WMAIOMouse.OnTapEvent(WMAIOMouse_OnTap);
            WMAIOMouse.OnScreenDrag += new WMAIOMouse.OnScreenDragEvent(WMAIOMouse_OnScreenDrag);

            _backMessage = new WMAIOdummyObj();
            _backMessage.X = 0;
            _backMessage.Y = 0;
            _backMessage.Width = WMAIOBridge.Screen.width;
            _backMessage.Height = 35;
            _backMessage.Alpha = 0.7f;

            WMAIOBridge.core.Driver.loadFont(_backMessageFont,7,System.Drawing.FontFamily.GenericSerif,System.Drawing.FontStyle.Bold,System.Drawing.Color.Red,1);

            Visible = true;
            Dragable = true;
            Selectable = true;
            Selected = false;
            Alpha = 1;

            Width = 1000;
            Height = 1000;

            // Centres the background on the screen; with a 240-pixel-wide screen, X = -(500 - 120)
            // = -380, and Y follows the same rule.
            X = -(Width / 2 - WMAIOBridge.Screen.width / 2);
            Y = -(Height / 2 - WMAIOBridge.Screen.height / 2);

            // Start in the middle cell: 3 / 2 = 1 on both axes.
            _screenWpos = _widthScreens / 2;
            _screenHpos = _heightScreens / 2;

            _ef = new WMAIOEffect();
            WMAIOBridge.core.Driver.loadTexture(_texName, WMAIOSystem.ApplicationDir + _backgroundFile, Width, Height);

            // The polling thread runs until Dispose clears _tRunning and aborts it.
            _tThread = new Thread(tControler);
            _tRunning = true;
            _tThread.Start();

            _form = form;

            _positioner = new desktopPossitionDrawer(0, 0, _widthScreens, _heightScreens, _screenWpos, _screenHpos);

            _icons = new LinkedList<WMAIOGraphicObject>[_widthScreens * _heightScreens];


            // Every cell gets an empty list, so lookups by index never meet null.
            for (int a = 0; a < _icons.Length; a++)
            {
                _icons[a] = new LinkedList<WMAIOGraphicObject>();               
            }

            // Runs while _iconListCurrect is still 0, so the unpress pass walks the empty first
            // list, and the index then becomes 1 * 3 + 1 = 4.
            setCurrentIconListIndex();

        }

        void WMAIOMouse_OnScreenDrag(EventScreenDrag e)
        {
            // The stronger axis decides the direction, and equal forces fall to the vertical
            // branch; negative XForce moves left and positive YForce moves down, one cell each.
            if (Math.Abs(e.XForce) > Math.Abs(e.YForce))
            {
                if (e.XForce < 0)
                {
                    moveLeft();
                }
                else
                {
                    moveRight();
                }
            }
            else
            {
                if (e.YForce > 0)
                {
                    moveDown();
                }
                else
                {
                    moveUp();
                }

            }

        }

        void desktop_OnISelect()
        {
            _addMode = true;
        }

        void WMAIOMouse_OnTap(EventTap e)
        {
            // One tap ends add mode whether or not an icon was placed.
            if (_addMode)
            {
                if (_plIconIndexToAdd>=0)
                {
                    
                    // Offsets by half the icon size so the icon is centred on the tap: a tap at
                    // (100, 100) gives a 50-pixel icon at (75, 75).
                    ShortCutIcon icon = new ShortCutIcon(e.x-_iconSize/2, e.y-_iconSize/2, _iconSize, _iconSize,_pl.List.ElementAt(_plIconIndexToAdd));
                    addIcon(_iconListCurrect,icon);
                }

                _addMode = false;
            }
        }

        void WMAIOMouse_OnDoubleTap(EventTap e)
        {
            _deleteMode = false;
        }






        /// <summary>
        /// Unpresses every icon on the screen being left, then recomputes the list index from the
        /// grid position, so callers must update _screenWpos and _screenHpos first.
        /// </summary>
        private void setCurrentIconListIndex()
        {
            foreach (WMAIOGraphicObject obj in _icons[_iconListCurrect])
            {
                if (obj is WMAIOIcon)
                {
                    (obj as WMAIOIcon).seUnpressed();
                }
            }

            _iconListCurrect = _screenHpos * _heightScreens + _screenWpos;
        }

        public void addIcon(int screenIndex, WMAIOIcon icon)
        {
            // Icons added to a screen that is not shown start invisible and appear when makeMove
            // fades that list in.
            if (screenIndex!=_iconListCurrect)
            {
                icon.Alpha = 0;
            }

            // The newest icon goes to the head, so it is visited first when the list is drawn,
            // moved and hit-tested.
            _icons[screenIndex].AddFirst(icon);
        }

        /// <summary>
        /// Draw order is background, any mode banner, the current screen's icons, then the position
        /// dots on top.
        /// </summary>
        public override void draw()
        {
            WMAIOBridge.core.Driver.DrawSprite(_texName, this, 0);

            if (_deleteMode)
            {
                WMAIOBridge.core.Driver.DrawSprite(_backMessageTexture, _backMessage, 0);
                WMAIOBridge.core.Driver.DrawText(_backMessageFont, "Tap on icon to delete it. Double tap to exit.", 35, 5);
            }

            if (_addMode)
            {
                WMAIOBridge.core.Driver.DrawSprite(_backMessageTexture, _backMessage, 0);
                WMAIOBridge.core.Driver.DrawText(_backMessageFont, "Tap on screen to add icon.", 35, 5);
            }
            
            foreach (WMAIOGraphicObject obj in _icons[_iconListCurrect])
            {                
                obj.draw();                
            }
            
            _positioner.draw();

        }

        private void makeMove(int indexWto, int indexHto)
        {
            // Targets outside the grid are ignored, so a drag past an edge does nothing.
            if (indexWto >= 0 && indexWto < _widthScreens && indexHto >= 0 && indexHto < _heightScreens)
            {
                // The background shifts against the step: moving right from column 1 to 2 targets
                // X + 70 * 1 * -1, which is X - 70.
                _ef.MoveDynamic(this, X + _moveLength * (indexWto - _screenWpos) * -1 ,Y + _moveLength * (indexHto - _screenHpos) * -1, 50);
                _screenHpos = indexHto;
                _screenWpos = indexWto;
                _positioner.select(_screenWpos, _screenHpos);

                // The old list must be faded out before setCurrentIconListIndex switches the
                // index; otherwise the fade-out would hit the new list.
                foreach (WMAIOGraphicObject obj in _icons[_iconListCurrect])
                {
                    _ef.Fade(obj, 0, 350);
                }

                setCurrentIconListIndex();

                foreach (WMAIOGraphicObject obj in _icons[_iconListCurrect])
                {
                    _ef.Fade(obj, 1, 350);
                }
                                
            }
        }


        public override void moveDrag()
        {
            
        }

        private void moveUp()
        {
            // The move is skipped while the inherited ThreadLock flag is set.
            if (!ThreadLock)
            {
                makeMove(_screenWpos, _screenHpos-1);
            }
            
        }

        private void moveDown()
        {
            if (!ThreadLock)
            {
                makeMove(_screenWpos, _screenHpos+1);
            }
        }

        private void moveLeft()
        {
            if (!ThreadLock)
            {
                makeMove(_screenWpos-1, _screenHpos);
            }
        }

        private void moveRight()
        {
            if (!ThreadLock)
            {
                makeMove(_screenWpos+1, _screenHpos);
            }
        }

        /// <summary>
        /// Polls the mouse every 20 ms; once a press is seen, an inner 10 ms loop leaves on a drag,
        /// on a press held longer than longPressTime, or when _tRunning goes false.
        /// </summary>
        private void tControler()
        {
            int longPressTime = 1000;

            bool dControlLock = false;

            while (_tRunning)
            {
                if (WMAIOMouse.IsDown)
                {
                    dControlLock = true;
                    while (_tRunning)
                    {
                        if (WMAIOMouse.Dragging)
                        {
                            dControlLock = false;
                            break;
                        }

                        if (WMAIOMouse.IsDown && WMAIOMouse.DownTime > longPressTime)
                        {
                            // The popup is modal on this thread, so polling stops until it closes;
                            // status 1 turns on delete mode, 2 opens the icon picker, and any
                            // other value changes nothing.
                            WMAIOMouse.paralyse();

                            iconPopup ip = new iconPopup(_form);
                            ip.ShowDialog();
                            switch (ip.Status)
                            {
                                case 1:
                                    {
                                        _deleteMode = true;
                                        break;
                                    }
                                case 2:
                                    {
                                        
                                        IconSelect selector = new IconSelect();

                                        // The render core is paused while the modal selector is
                                        // open, and the program list is reloaded first so the
                                        // picker and the later tap index the same list.
                                        WMAIOBridge.core.Pause = true;
                                        _pl.reload();
                                        selector.addIcons( _pl.List);
                                        selector.ShowDialog();
                                        WMAIOBridge.core.Pause = false;
                                        _plIconIndexToAdd = selector.selectedIndex;
                                        selector.Dispose();


                                        _addMode = true;


                                        break;
                                    }
                            }

                            ip.Dispose();

                            dControlLock = false;
                            break;
                        }


                        Thread.Sleep(10);
                    }
                }





                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Hit-tests the current screen's icons in list order and always returns false.
        /// </summary>
        public override bool makeSelected(int x, int y)
        {
            foreach (WMAIOGraphicObject obj in _icons[_iconListCurrect])
            {
                bool isSelected = obj.makeSelected(x, y);

                if (_deleteMode && isSelected)
                {
                    // The break is needed because removing from a LinkedList inside its foreach
                    // invalidates the enumerator.
                    _icons[_iconListCurrect].Remove(obj);
                    obj.Dispose();
                    break;
                }
            }
            return false;
        }

        public override void Dispose()
        {
            // Clearing _tRunning ends both polling loops; the handlers are removed with new
            // delegates, which compare equal by target and method to the ones added in the
            // constructor.
            _tRunning = false;
            WMAIOMouse.OnDoubleTap -= new WMAIOMouse.OnDoubleTapEvent(WMAIOMouse_OnDoubleTap);
            WMAIOMouse.OnTap -= new WMAIOMouse.OnTapEvent(WMAIOMouse_OnTap);
            WMAIOMouse.OnScreenDrag -= new WMAIOMouse.OnScreenDragEvent(WMAIOMouse_OnScreenDrag);
            _tThread.Abort();
        }

        public override void move()
        {
            // Only icons on the visible screen are advanced.
            foreach (WMAIOGraphicObject obj in _icons[_iconListCurrect])
            {
                obj.makeMove();
            }
        }
    }
}
