/*
 * Checks the log and dump texts and the files a run writes. Input holds two simulations: the first
 * sets up selected output and solution 1, the second defines solution 4 in umol/kgw and then asks
 * for a DUMP. The last test drives five outputs through one table of delegate tuples. For each
 * output it sets a name, turns on the file and the text, runs once, and compares each file with
 * its in-memory text.
 */
using System;
using System.IO;
using PhreeqcCOM;
using Xunit;

namespace PhreeqcCOM.Tests
{
    /// <summary>The log and dump texts, and the files that a run writes.</summary>
    public class FileTests
    {
        const string Input = "SELECTED_OUTPUT\n -totals Ca\nSOLUTION 1\n Ca 2\nEND\nSOLUTION 4\n units umol/kgw\n pH 6.5\n Na 30\nDUMP\n";

        [Fact]
        public void LogHasALineForEachSimulation()
        {
            int id = Engine.Loaded();
            Phreeqc.RunString(id, Input);
            // The log text is empty while its flag is off, yet turning it on after the run makes
            // that run's log readable.
            Assert.Equal("", Phreeqc.GetLogString(id));
            Phreeqc.SetLogStringOn(id, true);
            Assert.True(Phreeqc.GetLogStringOn(id));
            Assert.Equal(2, Phreeqc.GetLogStringLineCount(id));
            // One line per simulation, since END splits the input in two; line indexes are
            // zero-based.
            Assert.Equal("Simulation 2: 1 solutions defined.", Phreeqc.GetLogStringLine(id, 1));
            Assert.StartsWith("Simulation 1: 1 solutions defined.", Phreeqc.GetLogString(id));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void DumpReadsBackAsTheSameSolutions()
        {
            int id = Engine.Loaded();
            Phreeqc.SetDumpStringOn(id, true);
            Assert.True(Phreeqc.GetDumpStringOn(id));
            Phreeqc.RunString(id, Input);
            string dump = Phreeqc.GetDumpString(id);
            // Na 30 umol/kgw is dumped as 3e-05, in mol/kgw, on the tenth of the 11 lines.
            Assert.Equal(11, Phreeqc.GetDumpStringLineCount(id));
            Assert.Equal("Na\t3e-05", Phreeqc.GetDumpStringLine(id, 9));

            int again = Engine.Loaded();
            Phreeqc.SetDumpStringOn(again, true);
            // The dump, fed back as input to a fresh instance with DUMP appended, yields the same
            // dump, so it reads as valid input.
            Assert.Equal(0, Phreeqc.RunString(again, dump + "\nDUMP\n"));
            Assert.Equal(dump, Phreeqc.GetDumpString(again));
            Phreeqc.DestroyIPhreeqc(id);
            Phreeqc.DestroyIPhreeqc(again);
        }

        [Fact]
        public void ARunWritesEachFileThatIsOn()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            int id = Engine.Loaded();
            // Default file names carry the instance id, for example phreeqc.5.out for id 5.
            Assert.Equal("phreeqc." + id + ".out", Phreeqc.GetOutputFileName(id));
            Assert.Equal("selected." + id + ".out", Phreeqc.GetSelectedOutputFileName(id));
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_INVALIDARG, Phreeqc.SetLogFileName(id, null));
            // Each tuple holds: set name, set file on, get file on, get name, set text on, get
            // text. The last item is used only after the run, as Item6.
            var files = new (Func<int, string, Phreeqc.IPQ_RESULT>, Func<int, bool, Phreeqc.IPQ_RESULT>, Func<int, bool>, Func<int, string>, Func<int, bool, Phreeqc.IPQ_RESULT>, Func<int, string>)[]
            {
                (Phreeqc.SetOutputFileName, Phreeqc.SetOutputFileOn, Phreeqc.GetOutputFileOn, Phreeqc.GetOutputFileName, Phreeqc.SetOutputStringOn, Phreeqc.GetOutputString),
                (Phreeqc.SetErrorFileName, Phreeqc.SetErrorFileOn, Phreeqc.GetErrorFileOn, Phreeqc.GetErrorFileName, Phreeqc.SetErrorStringOn, Phreeqc.GetErrorString),
                (Phreeqc.SetLogFileName, Phreeqc.SetLogFileOn, Phreeqc.GetLogFileOn, Phreeqc.GetLogFileName, Phreeqc.SetLogStringOn, Phreeqc.GetLogString),
                (Phreeqc.SetDumpFileName, Phreeqc.SetDumpFileOn, Phreeqc.GetDumpFileOn, Phreeqc.GetDumpFileName, Phreeqc.SetDumpStringOn, Phreeqc.GetDumpString),
                (Phreeqc.SetSelectedOutputFileName, Phreeqc.SetSelectedOutputFileOn, Phreeqc.GetSelectedOutputFileOn, Phreeqc.GetSelectedOutputFileName, Phreeqc.SetSelectedOutputStringOn, Phreeqc.GetSelectedOutputString),
            };
            for (int i = 0; i < files.Length; i++)
            {
                var (setName, setOn, getOn, getName, setStringOn, _) = files[i];
                // Writing to file starts off for every output.
                Assert.False(getOn(id));
                Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_OK, setName(id, Path.Combine(folder, "file" + i)));
                Assert.Equal(Path.Combine(folder, "file" + i), getName(id));
                setOn(id, true);
                Assert.True(getOn(id));
                setStringOn(id, true);
            }
            // The added SOLUTION 5 with an unknown Mg makes the run report 1 error, so the error
            // file has content.
            Assert.Equal(1, Phreeqc.RunString(id, Input + "SOLUTION 5\n Mg 1\n"));
            for (int i = 0; i < files.Length; i++)
                Assert.Equal(files[i].Item6(id), File.ReadAllText(Path.Combine(folder, "file" + i)).Trim());
            Assert.Contains("Unknown element in SOLUTION 5: Mg", File.ReadAllText(Path.Combine(folder, "file1")));
            Phreeqc.DestroyIPhreeqc(id);
            Directory.Delete(folder, true);
        }
    }
}
