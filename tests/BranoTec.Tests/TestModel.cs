using System;
using System.IO;

namespace BranoTec.Tests
{
    /// <summary>
    /// Points the Tekla stand-in at one of the test models under tests/models.
    /// </summary>
    internal static class TestModel
    {
        /// <summary>
        /// Makes a fresh copy of the named test model in the temp folder (so saved files don't
        /// touch the repository), points TEKLA_MODEL_PATH at it and returns its folder.
        /// </summary>
        public static string Use(string name)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "tests", "models")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            string source = Path.Combine(dir, "tests", "models", name);
            // A new folder each time, so the stand-in reads the model anew; the last test's goes.
            string root = Path.Combine(Path.GetTempPath(), "branotec-tests");
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
            string copy = Path.Combine(root, name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(copy);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            }
            Environment.SetEnvironmentVariable("TEKLA_MODEL_PATH", copy);
            // The form keeps its position in the user's data folder: here, the copy.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", copy);
            return copy;
        }
    }
}
