using System;
using System.Windows.Forms;

namespace ReaderControlUHF
{
    /// <summary>
    /// The program's start: runs the main window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ReaderControlUHF());
        }
    }
}
