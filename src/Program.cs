/*
 * Entry point: sets up visual styles, passes the first command-line argument to the main form as
 * SelectedFile, then runs the form.
 */
using System;
using System.Windows.Forms;

namespace AutomatGenerator
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var form = new MainForm();

            if (args.Length > 0) form.SelectedFile = args[0];
            
            Application.Run(form);
        }
    }
}
