/*
 * Shows the login dialog first and runs the main window with the entered account only when the
 * dialog ends with OK; otherwise the program exits.
 */
using System;
using System.Windows.Forms;

namespace SelmeLia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LoginForm login = new LoginForm();
            if (login.ShowDialog() == DialogResult.OK)
            {
                Application.Run(new MainForm(login.ID));
            }
        }
    }
}
