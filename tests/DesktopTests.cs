/*
 * Drives the main window through Device and checks the results in two ways: by reading pixels of
 * the rendered window, and by reading the desktop's private fields through reflection. Every test
 * builds a new Device, so the static engine and mouse are bound again to a fresh window. Icon
 * lists are read for screen 4, where Form1 adds the About icon.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using WMAIO.Graphic;
using WMAIOTodayPluginTest;
using Xunit;

public class DesktopTests
{
    /// <summary>
    /// Built with FromArgb because Color.Equals also compares how a colour was made, and GetPixel
    /// returns plain ARGB colours.
    /// </summary>
    static readonly Color Background = Color.FromArgb(40, 60, 110);
    static readonly Color Dot = Color.FromArgb(128, 128, 128);
    static readonly Color CurrentDot = Color.FromArgb(255, 255, 0);
    static readonly Color AboutPicture = Color.FromArgb(255, 140, 0);

    [Fact]
    public void StartShowsTheDesktopAndClosingStopsItsThreadAndMouse()
    {
        Device device = new Device();

        Assert.Equal(Background, device.Pixel(200, 250));
        Assert.Equal(CurrentDot, device.Pixel(11, 11));
        Assert.Equal(Dot, device.Pixel(1, 21));
        Assert.Equal(AboutPicture, device.Pixel(120, 160));
        Assert.Equal(Color.FromArgb(0, 0, 0), device.Pixel(22, 100));

        desktop closed = device.Desktop;
        // The thread is taken before Dispose so that, after the window closes, the test can check
        // it has ended.
        Thread controller = (Thread)Device.Field(closed, "_tThread");
        device.Dispose();
        Assert.True(controller.Join(2000));

        // WMAIOMouse and its events are static, so this drag on a second window reaches every
        // handler still attached. The closed desktop's X must not change.
        using (Device next = new Device())
        {
            int x = closed.X;
            next.Drag(200, 250, 100, 250);
            Assert.Equal(x, closed.X);
        }
    }

    [Fact]
    public void SwipeMovesOneScreenThatWayAndNotPastTheEdge()
    {
        using (Device device = new Device())
        {
            int x = device.Desktop.X;
            int y = device.Desktop.Y;

            // XForce is 100 - 200 = -100, well past DragStart, so the release raises a drag rather
            // than a tap; X goes to x + 70.
            device.Drag(200, 250, 100, 250);
            Assert.Equal(x + 70, device.Desktop.X);
            Assert.Equal(CurrentDot, device.Pixel(1, 11));
            Assert.Equal(Dot, device.Pixel(11, 11));
            Assert.Equal(Background, device.Pixel(120, 160));

            // A second swipe the same way leaves X at x + 70: there is no further screen in that
            // direction.
            device.Drag(200, 250, 100, 250);
            Assert.Equal(x + 70, device.Desktop.X);

            // XForce +100 with YForce -10 returns X to x. The next drag has YForce -100, which
            // moves Y to y + 70.
            device.Drag(100, 250, 200, 240);
            device.Drag(100, 250, 110, 150);
            Assert.Equal(x, device.Desktop.X);
            Assert.Equal(y + 70, device.Desktop.Y);
            Assert.Equal(CurrentDot, device.Pixel(11, 1));

            device.Drag(100, 150, 100, 250);
            Assert.Equal(CurrentDot, device.Pixel(11, 11));
            Assert.Equal(AboutPicture, device.Pixel(120, 160));
        }
    }

    [Fact]
    public void TappingAboutShowsTheMessageOnceAndDraggingFromItDoesNot()
    {
        using (Device device = new Device())
        {
            // Tap already pumps 100 ms; the extra 200 ms gives the box-closing thread, which polls
            // every 20 ms, time to count the box.
            device.Tap(120, 160);
            device.Pump(200);
            Assert.Equal(1, device.MessageBoxes);

            // The 100-pixel move makes the release a drag, so TappedPress stays unchanged and the
            // icon's makeMove skips its action.
            device.Drag(120, 160, 20, 160);
            device.Pump(200);
            Assert.Equal(1, device.MessageBoxes);
        }
    }

    [Fact]
    public void LoadPNGMakesTheImageTheIconsPicture()
    {
        string file = Path.Combine(Path.GetTempPath(), "wmaio-green.png");
        using (Bitmap green = new Bitmap(4, 4))
        {
            using (Graphics g = Graphics.FromImage(green))
            {
                g.Clear(Color.Lime);
            }
            green.Save(file, ImageFormat.Png);
        }

        using (Device device = new Device())
        {
            ((infoIcon)Device.Field(device.Form, "_info")).loadPNG("green", file, 128, 128);
            device.Pump(100);
            // Lime as ARGB; the 4x4 image is scaled when loaded and then drawn over the icon's
            // bounds.
            Assert.Equal(Color.FromArgb(0, 255, 0), device.Pixel(120, 160));
        }
    }

    [Fact]
    public void LongPressOpensThePopupAndItsReleaseTapsNothing()
    {
        using (Device device = new Device())
        {
            iconPopup popup = device.LongPress<iconPopup>(120, 160);
            device.Pump(200);
            // The press was held on the About icon, yet its release must not run the icon's
            // action.
            Assert.Equal(0, device.MessageBoxes);

            // Closing without a choice leaves Status at 0. The pixel at 230, 20 stays Background,
            // and the About icon is still on screen 4.
            device.OnDialog(popup, p => p.Close());
            Assert.Equal(0, popup.Status);
            Assert.Equal(Background, device.Pixel(230, 20));
            Assert.Single(icons(device, 4));
        }
    }

    [Fact]
    public void DeleteModeRemovesTheTappedIconUntilADoubleTap()
    {
        using (Device device = new Device())
        {
            device.OnDialog(device.LongPress<iconPopup>(60, 280), p => Device.Click(p, "Delete icons"));
            // In delete mode, the pixel at 230, 20 is no longer Background.
            Assert.NotEqual(Background, device.Pixel(230, 20));

            device.Tap(60, 280);
            // Each Tap plus Pump(600) spaces taps about 700 ms apart. That is longer than the
            // default 500 ms SystemInformation.DoubleClickTime, so no two of them form a double
            // tap.
            device.Pump(600);
            Assert.Single(icons(device, 4));
            device.Tap(120, 160);
            device.Pump(600);
            Assert.Empty(icons(device, 4));
            Assert.Equal(0, device.MessageBoxes);
            Assert.NotEqual(Background, device.Pixel(230, 20));

            // These two taps are about 100 ms apart, so the second is a double tap and delete mode
            // ends.
            device.Tap(60, 280);
            device.Tap(60, 280);
            Assert.Equal(Background, device.Pixel(230, 20));
        }
    }

    [Fact]
    public void AddModePutsThePickedProgramOnTheTappedScreenAndItsTapRunsIt()
    {
        string ran = Path.Combine(Path.GetTempPath(), "wmaio-ran.txt");
        // File.Delete does not throw on a missing file; deleting first keeps an earlier run's
        // output from passing the test.
        File.Delete(ran);
        string programs = Path.Combine(WMAIO.WSystem.WMAIOSystem.ApplicationDir, "Programs");
        Directory.CreateDirectory(programs);
        string command = "\"/bin/sh\" -c \"echo ran > " + ran + "\"";
        // RunLNKFile takes the text after '#': "/bin/sh" is quoted, so end = IndexOf('"', 1) = 8.
        // The program is /bin/sh, and the arguments are -c followed by the quoted echo.
        File.WriteAllText(Path.Combine(programs, "Runner.lnk"), command.Length + "#" + command);

        using (Device device = new Device())
        {
            IconSelect selector = addFromPopup(device);
            // Closing without OK leaves selectedIndex at -1, so the following tap must add
            // nothing.
            device.OnDialog(selector, s => s.Close());
            device.Tap(60, 60);
            Assert.Single(icons(device, 4));

            selector = addFromPopup(device);
            device.OnDialog(selector, s =>
            {
                System.Windows.Forms.ListBox list = s.Controls.OfType<System.Windows.Forms.ListBox>().Single();
                // ProgramsLoader names each entry after its .lnk file without the extension.
                Assert.Equal(new object[] { "Runner" }, list.Items.Cast<object>());
                list.SelectedIndex = 0;
                Device.Click(s, "OK");
            });
            Assert.NotEqual(Background, device.Pixel(230, 20));

            device.Tap(60, 60);
            ShortCutIcon icon = (ShortCutIcon)icons(device, 4).First();
            // The new icon is first in the screen-4 list.
            Assert.Equal(new[] { 35, 35 }, new[] { icon.X, icon.Y });
            Assert.Equal(2, icons(device, 4).Count);
            Assert.Empty(Enumerable.Range(0, 9).Where(i => i != 4).SelectMany(i => icons(device, i)));
            Assert.Equal(Background, device.Pixel(230, 20));

            device.Tap(60, 60);
            // Polls for up to about 100 pumps of 20 ms while the started process writes the file.
            for (int wait = 0; wait < 100 && !File.Exists(ran); wait++)
            {
                device.Pump(20);
            }
            Assert.Equal("ran", File.ReadAllText(ran).Trim());
        }
    }

    static IconSelect addFromPopup(Device device)
    {
        device.OnDialog(device.LongPress<iconPopup>(200, 280), p => Device.Click(p, "Add icon"));
        return device.Dialog<IconSelect>();
    }

    static LinkedList<WMAIOGraphicObject> icons(Device device, int screen)
    {
        // The private _icons array holds one linked list per screen; the tests read screens 0 to
        // 8.
        return ((LinkedList<WMAIOGraphicObject>[])Device.Field(device.Desktop, "_icons"))[screen];
    }
}
