using System;
using System.Windows.Forms;

namespace SimpleCom
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new SimpleComUI());
        }
    }
}
