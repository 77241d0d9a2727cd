using System;
using System.Windows.Forms;
using Tekla.Structures.Model.UI;
using Tekla.Structures;
using pelnovel;
using BranoTec;

static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Security sc = Security.GetInstance();
        sc.SecretProgramNameString = "BranoTec";
        sc.SecretVersionNumberString = "18215";
        // Permission is checked before any window is created; if it is refused the program just
        // returns.
        if (!sc.ObtainPermission(true)) return;
        TeklaMainWindow mw = new TeklaMainWindow();
        Form1 form;
        
        // When Tekla Structures is running, the form is owned by its main window so it stays on
        // top of that window.
        if (mw.Handle != IntPtr.Zero)
        {
            form = new Form1(mw);
            form.Show(mw);
        }
        else
        {
            form = new Form1();
            form.Show();
        }
        int exitCode = 0;
        try
        {
            // The message loop runs until the form closes, whether or not the form got the focus;
            // then the process ends through Environment.Exit, with code 1 after an error.
            Application.Run(form);
        }
        catch (Exception)
        {
            exitCode = 1;
            try
            {
                // clean up only events which are watched by this running instance.
                form._TSEvents.UnRegister();
            }
            catch (Exception)
            {
            }
        }
        System.Environment.Exit(exitCode);
    }
}
