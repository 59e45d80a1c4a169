using System;
using System.Windows.Forms;

namespace SimpleCom
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            SimpleComUI window = new SimpleComUI();
            // The window closes itself at start when there is no port to use.
            if (!window.IsDisposed)
                Application.Run(window);
        }
    }
}
