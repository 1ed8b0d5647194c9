/*
 * Checks the life of engine instances and the calls that load a database and run input. Each test
 * makes its own instances, bare or through Engine.Loaded, and destroys them before it ends. The
 * tests pin the return codes: 0 for success, the number of errors for a failed load or run, and
 * sentinel values for an id that is no longer live.
 */
using System;
using System.IO;
using PhreeqcCOM;
using Xunit;

namespace PhreeqcCOM.Tests
{
    /// <summary>Instances, databases, runs and the version.</summary>
    public class EngineTests
    {
        /// <summary>
        /// One solution at pH 8; Ca 1 is later reported as 0.001 mol/kgw.
        /// </summary>
        const string Input = "SOLUTION 1\n pH 8\n Ca 1\nEND\n";

        [Fact]
        public void InstancesAreCreatedAndDestroyed()
        {
            int a = Phreeqc.CreateIPhreeqc();
            int b = Phreeqc.CreateIPhreeqc();
            Assert.NotEqual(a, b);
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_OK, Phreeqc.DestroyIPhreeqc(a));
            // Destroying the same id twice is refused with a code rather than succeeding again.
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_BADINSTANCE, Phreeqc.DestroyIPhreeqc(a));
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_OK, Phreeqc.DestroyIPhreeqc(b));
        }

        [Fact]
        public void AnIdThatIsNotLiveIsRefused()
        {
            int id = Phreeqc.CreateIPhreeqc();
            Phreeqc.DestroyIPhreeqc(id);
            // Each call on a dead id fails in its own way: RunString returns the IPQ_BADINSTANCE
            // value as an int, the line count is -1, the flag reads false, and GetErrorString
            // throws instead of returning a code.
            Assert.Equal((int)Phreeqc.IPQ_RESULT.IPQ_BADINSTANCE, Phreeqc.RunString(id, Input));
            Assert.Equal(-1, Phreeqc.GetOutputStringLineCount(id));
            Assert.False(Phreeqc.GetErrorStringOn(id));
            Assert.Throws<NullReferenceException>(() => Phreeqc.GetErrorString(id));
        }

        [Fact]
        public void DatabaseLoadsFromAFileOrAString()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Engine.Database);
            int id = Phreeqc.CreateIPhreeqc();
            Assert.Equal(0, Phreeqc.LoadDatabase(id, path));
            Assert.Equal(0, Phreeqc.RunString(id, Input));
            // A second load on the same instance also succeeds, and runs still work after it.
            Assert.Equal(0, Phreeqc.LoadDatabaseString(id, Engine.Database));
            Assert.Equal(0, Phreeqc.RunString(id, Input));
            File.Delete(path);

            // Once the file is deleted the load returns 1, and the error text names the path.
            Assert.Equal(1, Phreeqc.LoadDatabase(id, path));
            Assert.Equal("ERROR: Unable to open file: " + path, Phreeqc.GetErrorString(id));
            // A database without SOLUTION_MASTER_SPECIES fails to load. The failed load leaves the
            // instance with no database even though an earlier load worked, so the next run fails
            // too.
            Assert.Equal(1, Phreeqc.LoadDatabaseString(id, "SOLUTION_SPECIES\nH+ = H+\n"));
            Assert.Equal(1, Phreeqc.RunString(id, Input));
            Assert.Equal("ERROR: No database is loaded.", Phreeqc.GetErrorString(id));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void RunStringCountsErrors()
        {
            int id = Engine.Loaded();
            Assert.Equal(0, Phreeqc.RunString(id, Input));
            // The return is the count of errors: one unknown element plus one unknown unit give 2,
            // kept as separate error lines in input order.
            Assert.Equal(2, Phreeqc.RunString(id, "SOLUTION 3\n Mg 1\n units g/L\n"));
            Assert.Equal("ERROR: Unknown element in SOLUTION 3: Mg", Phreeqc.GetErrorStringLine(id, 0));
            Assert.Equal("ERROR: Unknown units in SOLUTION 3: g/L", Phreeqc.GetErrorStringLine(id, 1));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void RunFileRunsTheFile()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Input);
            int id = Engine.Loaded();
            Phreeqc.SetOutputStringOn(id, true);
            Assert.Equal(0, Phreeqc.RunFile(id, path));
            Assert.Contains("Ca\t0.001 mol/kgw", Phreeqc.GetOutputString(id));
            File.Delete(path);
            Assert.Equal(1, Phreeqc.RunFile(id, path));
            Assert.Equal("ERROR: Unable to open file: " + path, Phreeqc.GetErrorString(id));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void AccumulatedLinesRunOnceAndClear()
        {
            int id = Engine.Loaded();
            Phreeqc.SetOutputStringOn(id, true);
            Phreeqc.AccumulateLine(id, "SOLUTION 1");
            Phreeqc.AccumulateLine(id, " Na 2");
            // The buffer is printed to the process's standard output, one newline after each
            // accumulated line, so it is captured through Engine.Stdout.
            Assert.Equal("SOLUTION 1\n Na 2\n", Engine.Stdout(() => Phreeqc.OutputAccumulatedLines(id)));
            Assert.Equal(0, Phreeqc.RunAccumulated(id));
            Assert.Contains("Na\t0.002 mol/kgw", Phreeqc.GetOutputString(id));
            // Running the buffer empties it. A second run succeeds with nothing to do and leaves
            // the output text empty, so that text holds only the latest run.
            Assert.Equal(0, Phreeqc.RunAccumulated(id));
            Assert.Equal("", Phreeqc.GetOutputString(id));

            // A line may carry an embedded newline. Clearing drops it, so the unknown Mg never
            // reaches the engine and the run reports 0 errors.
            Phreeqc.AccumulateLine(id, "SOLUTION 1\n Mg 1");
            Phreeqc.ClearAccumulatedLines(id);
            Assert.Equal(0, Phreeqc.RunAccumulated(id));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void VersionNamesTheEngine()
        {
            int id = Phreeqc.CreateIPhreeqc();
            // Only the start of the version text is checked.
            Assert.StartsWith("engine stand-in", Phreeqc.GetVersionString(id));
            Phreeqc.DestroyIPhreeqc(id);
        }
    }
}
