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
        try
        {
            // The message loop starts only if the form has focus; either way the process ends
            // through Environment.Exit.
            if (form.ContainsFocus)
            {
                Application.Run(form);
            }
        }
        catch (Exception)
        {
            try
            {
                // clean up only events which are watched by this running instance.
                form._TSEvents.UnRegister();
            }
            catch (Exception)
            {
            }
        }
        System.Environment.Exit(0);
    }
}
