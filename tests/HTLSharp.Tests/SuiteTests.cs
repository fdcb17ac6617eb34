/*
 * Runs the whole suite's main test in a new temporary folder and checks the .out files it writes
 * there. Each RNG file must have 1000 lines, each container and lock file 300, and every archive
 * file some text; the JSON archive files must parse with an object under "rootobject".
 */
using System;
using System.IO;
using System.Text.Json;
using HtlTestSuite;
using Xunit;

// The suite test changes the process-wide working folder, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HtlSharpTests
{
    public class SuiteTests
    {
        [Fact]
        public void PerformTestWritesEveryOutFile()
        {
            string strOldDir = Environment.CurrentDirectory;
            // A new GUID in the folder name keeps each run's output apart from earlier runs.
            string strDir = Path.Combine(Path.GetTempPath(), "htlsuite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            try
            {
                // PerformTest writes its files into the working folder; the finally block puts the
                // old folder back even if the suite throws.
                Environment.CurrentDirectory = strDir;
                new HtlTestSuiteMain().PerformTest();
            }
            finally
            {
                Environment.CurrentDirectory = strOldDir;
            }

            // 23 = 3 RNG files + 5 container and lock files + 3 formats × 5 archived objects.
            Assert.Equal(23, Directory.GetFiles(strDir, "*.out").Length);
            foreach (string strName in new[] { "Uniform", "Gaussian", "Exponential" })
            {
                Assert.Equal(1000, File.ReadAllLines(Path.Combine(strDir, "HtlTestRNG_" + strName + ".out")).Length);
            }
            foreach (string strName in new[] { "Vector", "Map", "Queue", "Mutex", "SpinLock" })
            {
                Assert.Equal(300, File.ReadAllLines(Path.Combine(strDir, "HtlTest" + strName + ".out")).Length);
            }
            foreach (string strFormat in new[] { "XML", "XDL", "JSON" })
            {
                foreach (string strObj in new[] { "Obj01Simple", "Obj02Nested", "Obj03Vector", "Obj04Map", "Obj05Queue" })
                {
                    string strText = File.ReadAllText(Path.Combine(strDir, "HtlTestArch_" + strFormat + "_" + strObj + ".out"));
                    Assert.NotEqual(string.Empty, strText.Trim());
                    if (strFormat == "JSON")
                    {
                        using (JsonDocument objDoc = JsonDocument.Parse(strText))
                        {
                            // GetProperty throws when "rootobject" is absent, so this also checks
                            // that the property exists.
                            Assert.Equal(JsonValueKind.Object, objDoc.RootElement.GetProperty("rootobject").ValueKind);
                        }
                    }
                }
            }
            Directory.Delete(strDir, true);
        }
    }
}
