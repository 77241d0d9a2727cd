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
        /// Makes a fresh copy of the named test model (so saved files don't touch the repository),
        /// points TEKLA_MODEL_PATH at it and returns its folder.
        /// </summary>
        public static string Use(string name)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "tests", "models")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            string source = Path.Combine(dir, "tests", "models", name);
            string copy = Path.Combine(Path.GetTempPath(), "branotec-tests", name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(copy);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            }
            Environment.SetEnvironmentVariable("TEKLA_MODEL_PATH", copy);
            return copy;
        }
    }
}
