/*
 * Hosts a Form1 in-process and feeds it mouse events by calling Control's protected OnMouseDown,
 * OnMouseMove and OnMouseUp, which raise the events the engine subscribes to. Pump runs
 * Application.DoEvents, so the engine's timer frames, paints and invoked calls run between test
 * steps. Tests are not run in parallel because the engine and WMAIOMouse are static and shared by
 * every window.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WMAIOTodayPluginTest;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program's main window, fed mouse events as the window gets them, with its frames pumped
/// on the test's thread. Message boxes are counted and closed from another thread.
/// </summary>
class Device : IDisposable
{
    /// <summary>
    /// Constructing Form1 calls WMAIOBridge.start, which replaces the static core with one bound to
    /// this window.
    /// </summary>
    public Form1 Form = new Form1();
    public int MessageBoxes;

    private bool _open = true;

    public Device()
    {
        // A background thread, so it cannot keep the process alive.
        new Thread(closeMessageBoxes) { IsBackground = true }.Start();
        Form.Show();
        // Lets a few of the engine's 30 ms frames run before a test looks at the window.
        Pump(100);
    }

    public desktop Desktop
    {
        get { return (desktop)Field(Form, "_desktop"); }
    }

    public static object Field(object obj, string name)
    {
        // GetType finds only fields declared on the object's own class; an unknown name gives null
        // and then throws.
        return obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
    }

    public void Pump(int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
    }

    public void Mouse(string handler, int x, int y)
    {
        // Button Left, one click, wheel delta 0; the coordinates are client coordinates.
        typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Form, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }

    public void Tap(int x, int y)
    {
        // Down and up at one point with no move, so WMAIOMouse sees a tap.
        Mouse("OnMouseDown", x, y);
        Mouse("OnMouseUp", x, y);
        Pump(100);
    }

    public void Drag(int x, int y, int toX, int toY)
    {
        Mouse("OnMouseDown", x, y);
        Mouse("OnMouseMove", toX, toY);
        Mouse("OnMouseUp", toX, toY);
        Pump(100);
    }

    /// <summary>
    /// Holds the mouse still at x, y until a dialog of type T opens, then releases it.
    /// </summary>
    public T LongPress<T>(int x, int y) where T : Form
    {
        // The press stays held while Dialog pumps, for up to about 300 pumps of 10 ms, until the
        // dialog appears.
        Mouse("OnMouseDown", x, y);
        T dialog = Dialog<T>();
        Mouse("OnMouseUp", x, y);
        Pump(100);
        return dialog;
    }

    public T Dialog<T>() where T : Form
    {
        for (int wait = 0; wait < 300; wait++)
        {
            // Only visible forms count, so a dialog that is still opening is not returned early.
            T dialog = openForms().OfType<T>().FirstOrDefault(f => f.Visible);
            if (dialog != null)
            {
                return dialog;
            }
            Pump(10);
        }
        throw new TimeoutException(typeof(T).Name + " did not open");
    }

    /// <summary>
    /// Runs an action on the dialog's own thread, then lets the program go on.
    /// </summary>
    public void OnDialog(Form dialog, Action<Form> action)
    {
        // Invoke blocks until the action returns, so the dialog's state can be read right
        // afterwards.
        dialog.Invoke((MethodInvoker)delegate { action(dialog); });
        Pump(150);
    }

    public static void Click(Form dialog, string button)
    {
        // Single throws unless exactly one button carries that text.
        dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
    }

    public Color Pixel(int x, int y)
    {
        using (Bitmap screen = new Bitmap(Form.ClientSize.Width, Form.ClientSize.Height))
        {
            // Renders the window into a bitmap the size of its client area, so pixels are in
            // client coordinates.
            Form.DrawToBitmap(screen, new Rectangle(Point.Empty, screen.Size));
            return screen.GetPixel(x, y);
        }
    }

    public void Dispose()
    {
        foreach (Form dialog in openForms().Where(f => f != Form))
        {
            // BeginInvoke queues each close on the dialog's own thread without waiting for it.
            dialog.BeginInvoke((MethodInvoker)dialog.Close);
        }
        // Closing raises FormClosed, which stops the core's timer and disposes its objects.
        Form.Close();
        Pump(100);
        // Ends the box-closing loop within one 20 ms sleep.
        _open = false;
    }

    private static Form[] openForms()
    {
        try
        {
            return Application.OpenForms.Cast<Form>().ToArray();
        }
        catch (InvalidOperationException)
        {
            // Reading OpenForms while another thread opens or closes a form can throw; that round
            // then sees no forms.
            return new Form[0];
        }
    }

    private void closeMessageBoxes()
    {
        while (_open)
        {
            // Message boxes are matched by the type name of their form.
            foreach (Form box in openForms().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible))
            {
                MessageBoxes++;
                box.Invoke((MethodInvoker)box.Close);
            }
            Thread.Sleep(20);
        }
    }
}
