using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galdetec.Tests
{
    static class TestSupport
    {
        /// <summary>The test output folder, where the parts' data files are copied.</summary>
        public static string OutputFolder
        {
            get { return Path.GetDirectoryName(typeof(TestSupport).Assembly.Location); }
        }

        /// <summary>Shows the form and lets its Load and Shown handlers run.</summary>
        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Raises an event on the control through its protected On... method, as the window system does.</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        public static MouseEventArgs Mouse(MouseButtons button, int x, int y, int delta = 0)
        {
            return new MouseEventArgs(button, 1, x, y, delta);
        }
    }
}
