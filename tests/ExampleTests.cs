using System.Diagnostics;
using System.IO;
using Xunit;

namespace PhreeqcCOM.Tests
{
    /// <summary>The example program, run as its user runs it: job 17.</summary>
    public class ExampleTests
    {
        static (int, string) Example(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Example.dll"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            using Process process = Process.Start(start);
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        [Fact]
        public void AFailedLoadPrintsTheErrorAndExitsWith255()
        {
            (int code, string output) = Example("missing.dat", "missing.pqi");
            Assert.Equal(255, code);
            Assert.Equal("ERROR: Unable to open file: missing.dat\n", output);
        }
    }
}
