/*
 * Checks the output, error and warning texts of an instance. Output text starts off, and the error
 * text starts on. Errors and warnings can also be added by hand, and each text can be read by
 * line, read as one string, or printed to standard output, where Engine.Stdout captures it.
 */
using System;
using PhreeqcCOM;
using Xunit;

namespace PhreeqcCOM.Tests
{
    /// <summary>The output, error and warning texts.</summary>
    public class TextTests
    {
        [Fact]
        public void OutputTextIsReadWhileItsFlagIsOn()
        {
            int id = Engine.Loaded();
            Assert.False(Phreeqc.GetOutputStringOn(id));
            Phreeqc.RunString(id, "SOLUTION 2\n Cl 3\n");
            // A run made while the flag is off leaves nothing to read.
            Assert.Equal("", Phreeqc.GetOutputString(id));
            Assert.Equal(0, Phreeqc.GetOutputStringLineCount(id));

            Phreeqc.SetOutputStringOn(id, true);
            Assert.True(Phreeqc.GetOutputStringOn(id));
            Phreeqc.RunString(id, "SOLUTION 2\n Cl 3\n");
            Assert.StartsWith("Reading input data for simulation 1.", Phreeqc.GetOutputString(id));
            int count = Phreeqc.GetOutputStringLineCount(id);
            // This run gives seven lines: index 3 is the solution heading and the last is Cl 3,
            // read as 0.003 mol/kgw.
            Assert.Equal(7, count);
            Assert.Equal("Solution 2", Phreeqc.GetOutputStringLine(id, 3));
            Assert.Equal("Cl\t0.003 mol/kgw", Phreeqc.GetOutputStringLine(id, count - 1));
            // Index count is one past the end and throws rather than returning null or a code.
            Assert.Throws<NullReferenceException>(() => Phreeqc.GetOutputStringLine(id, count));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void ErrorsAreAddedReadAndPrinted()
        {
            int id = Engine.Loaded();
            Assert.True(Phreeqc.GetErrorStringOn(id));
            Assert.Equal(1, Phreeqc.RunString(id, "SOLUTION 1\n Xx 1\n"));
            Assert.Equal(0, Phreeqc.AddError(id, "ERROR: added"));
            Assert.Equal(2, Phreeqc.GetErrorStringLineCount(id));
            Assert.Equal("ERROR: added", Phreeqc.GetErrorStringLine(id, 1));
            // Each error line is printed followed by a newline.
            Assert.Equal("ERROR: Unknown element in SOLUTION 1: Xx\nERROR: added\n",
                         Engine.Stdout(() => Phreeqc.OutputErrorString(id)));

            // Turning the flag off hides errors that were already collected.
            Phreeqc.SetErrorStringOn(id, false);
            Assert.False(Phreeqc.GetErrorStringOn(id));
            Assert.Equal("", Phreeqc.GetErrorString(id));
            Assert.Equal(0, Phreeqc.GetErrorStringLineCount(id));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void WarningsNameWhatIsSkipped()
        {
            int id = Engine.Loaded();
            // An unsupported keyword and an unknown option give warnings, not errors, so the run
            // returns 0.
            Assert.Equal(0, Phreeqc.RunString(id, "EQUILIBRIUM_PHASES 1\n Calcite 0 0\nSELECTED_OUTPUT\n -molalities Ca+2\n"));
            Phreeqc.AddWarning(id, "WARNING: added");
            // Two warnings come from the run, plus the added one.
            Assert.Equal(3, Phreeqc.GetWarningStringLineCount(id));
            Assert.Equal("WARNING: Skipping keyword EQUILIBRIUM_PHASES.", Phreeqc.GetWarningStringLine(id, 0));
            Assert.Equal("WARNING: Unknown option in SELECTED_OUTPUT 1: -molalities", Phreeqc.GetWarningStringLine(id, 1));
            Assert.EndsWith("WARNING: added", Phreeqc.GetWarningString(id));
            // The printed form is the whole text plus one trailing newline.
            Assert.Equal(Phreeqc.GetWarningString(id) + "\n", Engine.Stdout(() => Phreeqc.OutputWarningString(id)));
            Phreeqc.DestroyIPhreeqc(id);
        }
    }
}
