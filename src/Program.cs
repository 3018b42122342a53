/*
 * Starts the Windows Forms message loop with Form4 as the main window.
 */
using System;
using System.Windows.Forms;

namespace JSON_PRINT
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form4());
        }
    }
}
