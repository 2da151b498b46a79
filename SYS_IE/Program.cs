/*
 * Enables visual styles, then runs the SYS_IE form until it closes.
 */
using System;
using System.Windows.Forms;

namespace IE
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new SYS_IE());
        }
    }
}
