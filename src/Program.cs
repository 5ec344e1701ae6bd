namespace LFS_External_Client {
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Entry point that runs Form1 on an STA thread until the form closes.
    /// </summary>
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
