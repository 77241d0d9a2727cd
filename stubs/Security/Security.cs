// Stand-in for the licence service behind Security (see README.md). The real service is not part of
// this source; this one always refuses, so the program ends at its licence check. No key, setting or
// date passes it.
public class Security
{
    private static Security instance;

    public string SecretProgramNameString { get; set; }

    public string SecretVersionNumberString { get; set; }

    public static Security GetInstance()
    {
        if (instance == null)
        {
            instance = new Security();
        }
        return instance;
    }

    /// <summary>
    /// Asks the licence service for permission to run; this stand-in always refuses.
    /// </summary>
    public bool ObtainPermission(bool showMessage)
    {
        if (showMessage)
        {
            System.Console.Error.WriteLine("Licence service stand-in: permission refused.");
        }
        return false;
    }
}
