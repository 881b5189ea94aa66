/*
 * Enables visual styles, then runs the main window's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace AGATe
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }
}
