/*
 * Runs the built example program as a child process through dotnet from the test output directory,
 * where its data files are found by relative name. It captures the program's standard output and
 * exit code. One test passes the example database and input and checks the output text and the
 * last table row. The other passes missing files and checks the printed error and the exit code.
 */
using System.Diagnostics;
using Xunit;

namespace PhreeqcCOM.Tests
{
    /// <summary>The example program, the library's start, run as its user runs it.</summary>
    public class ExampleTests
    {
        static (int, string) Example(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = System.AppContext.BaseDirectory };
            start.ArgumentList.Add("Example.dll");
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            using Process process = Process.Start(start);
            // Reading all output before WaitForExit keeps a full pipe from stalling the child.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        [Fact]
        public void PrintsTheOutputTextThenTheTable()
        {
            (int code, string output) = Example("example.dat", "example.pqi");
            Assert.Equal(0, code);
            Assert.Contains("Solution 2\n\tpH\t8.1\n", output);
            Assert.EndsWith("1        i_soln             2           8.1            25             0           0.5           0.5\n", output);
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
