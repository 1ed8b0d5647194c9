/*
 * Checks selected output read as a table of typed cells and as tab-separated text, the choice
 * among several SELECTED_OUTPUT blocks by user number, and the component list. Input asks for pH
 * and the Ca and Na totals over two solutions. That gives a header row plus one row per solution,
 * across six columns: sim, state, soln, pH and the two totals. Ran loads the test database, runs
 * the input and asserts that it had no errors.
 */
using System;
using System.Text;
using PhreeqcCOM;
using Xunit;

namespace PhreeqcCOM.Tests
{
    /// <summary>Selected output as a table and as text, several user numbers, components.</summary>
    public class SelectedOutputTests
    {
        const string Input = "SELECTED_OUTPUT\n -pH\n -totals Ca Na\nSOLUTION 1\n pH 8\n Ca 2\nSOLUTION 2\n Na 1\n Cl 1\nEND\n";

        static int Ran(string input)
        {
            int id = Engine.Loaded();
            Assert.Equal(0, Phreeqc.RunString(id, input));
            return id;
        }

        [Fact]
        public void TableIsReadCellByCell()
        {
            int id = Ran(Input);
            Assert.Equal(3, Phreeqc.GetSelectedOutputRowCount(id));
            Assert.Equal(6, Phreeqc.GetSelectedOutputColumnCount(id));
            Phreeqc.VAR_TYPE type = Phreeqc.VAR_TYPE.TT_EMPTY;
            double value = 0;
            StringBuilder text = new StringBuilder(20);

            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_OK, Phreeqc.GetSelectedOutputValue2(id, 0, 4, ref type, ref value, text, text.Capacity));
            // Row 0 holds the headings as strings; data starts at row 1.
            Assert.Equal((Phreeqc.VAR_TYPE.TT_STRING, "Ca(mol/kgw)"), (type, text.ToString()));
            Phreeqc.GetSelectedOutputValue2(id, 2, 2, ref type, ref value, text, text.Capacity);
            // A whole number comes back as TT_LONG, with the number in value and its text in the
            // buffer.
            Assert.Equal((Phreeqc.VAR_TYPE.TT_LONG, 2.0, "2"), (type, value, text.ToString()));
            Phreeqc.GetSelectedOutputValue2(id, 2, 1, ref type, ref value, text, text.Capacity);
            Assert.Equal((Phreeqc.VAR_TYPE.TT_STRING, "i_soln"), (type, text.ToString()));
            // With a length of 4 only three characters are written, so 0.002 is cut to "0.0",
            // while value keeps the full number.
            Phreeqc.GetSelectedOutputValue2(id, 1, 4, ref type, ref value, text, 4);
            Assert.Equal((Phreeqc.VAR_TYPE.TT_DOUBLE, 0.002, "0.0"), (type, value, text.ToString()));
            // Solution 2 lacks Ca.
            Phreeqc.GetSelectedOutputValue2(id, 2, 4, ref type, ref value, text, text.Capacity);
            // The missing total is a double 0, not an empty cell.
            Assert.Equal((Phreeqc.VAR_TYPE.TT_DOUBLE, 0.0), (type, value));

            // Rows 0 to 2 and columns 0 to 5 are valid. One past either end, or a negative column,
            // gives a code that names which index is wrong.
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_INVALIDROW, Phreeqc.GetSelectedOutputValue2(id, 3, 0, ref type, ref value, text, text.Capacity));
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_INVALIDCOL, Phreeqc.GetSelectedOutputValue2(id, 0, 6, ref type, ref value, text, text.Capacity));
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_INVALIDCOL, Phreeqc.GetSelectedOutputValue2(id, 1, -1, ref type, ref value, text, text.Capacity));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void TextHoldsTheTableWhileItsFlagIsOn()
        {
            int id = Ran(Input);
            // The text is empty until its flag is on. Turning the flag on after the run yields the
            // table from that run.
            Assert.Equal("", Phreeqc.GetSelectedOutputString(id));
            Assert.Equal(0, Phreeqc.GetSelectedOutputStringLineCount(id));
            Phreeqc.SetSelectedOutputStringOn(id, true);
            Assert.True(Phreeqc.GetSelectedOutputStringOn(id));
            Assert.Equal(3, Phreeqc.GetSelectedOutputStringLineCount(id));
            Assert.Equal("sim\tstate\tsoln\tpH\tCa(mol/kgw)\tNa(mol/kgw)", Phreeqc.GetSelectedOutputStringLine(id, 0));
            // Solution 2 shows pH 7 and no Ca, so its totals are written as 0 and 0.001.
            Assert.EndsWith("1\ti_soln\t2\t7\t0\t0.001", Phreeqc.GetSelectedOutputString(id));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void CurrentUserNumberChoosesTheTable()
        {
            // Two blocks, 7 and 3. The current number stays 1, which matches neither block, so the
            // column count is 0 until a block is chosen.
            int id = Ran("SELECTED_OUTPUT 7\n -temperature\nSELECTED_OUTPUT 3\nSOLUTION 1\n");
            Assert.Equal(2, Phreeqc.GetSelectedOutputCount(id));
            // Blocks are listed by ascending user number, not in input order, and an index past
            // the end returns IPQ_INVALIDARG as an int.
            Assert.Equal(3, Phreeqc.GetNthSelectedOutputUserNumber(id, 0));
            Assert.Equal(7, Phreeqc.GetNthSelectedOutputUserNumber(id, 1));
            Assert.Equal((int)Phreeqc.IPQ_RESULT.IPQ_INVALIDARG, Phreeqc.GetNthSelectedOutputUserNumber(id, 2));
            Assert.Equal(1, Phreeqc.GetCurrentSelectedOutputUserNumber(id));
            Assert.Equal(0, Phreeqc.GetSelectedOutputColumnCount(id));

            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_OK, Phreeqc.SetCurrentSelectedOutputUserNumber(id, 7));
            Assert.Equal(7, Phreeqc.GetCurrentSelectedOutputUserNumber(id));
            // Block 7 gives four columns and two rows: the header plus solution 1.
            Assert.Equal(4, Phreeqc.GetSelectedOutputColumnCount(id));
            Assert.Equal(2, Phreeqc.GetSelectedOutputRowCount(id));
            // A number with no block is refused and leaves the current choice unchanged.
            Assert.Equal(Phreeqc.IPQ_RESULT.IPQ_INVALIDARG, Phreeqc.SetCurrentSelectedOutputUserNumber(id, 1));
            Assert.Equal(7, Phreeqc.GetCurrentSelectedOutputUserNumber(id));
            Phreeqc.DestroyIPhreeqc(id);
        }

        [Fact]
        public void ComponentsAreTheSolutionsElementsInOrder()
        {
            int id = Ran(Input);
            Assert.Equal(3, Phreeqc.GetComponentCount(id));
            // The elements of both solutions come back as Ca, Cl, Na, alphabetical here rather
            // than in input order.
            Assert.Equal(new[] { "Ca", "Cl", "Na" }, new[] { Phreeqc.GetComponent(id, 0), Phreeqc.GetComponent(id, 1), Phreeqc.GetComponent(id, 2) });
            // An index past the end throws instead of returning a code.
            Assert.Throws<NullReferenceException>(() => Phreeqc.GetComponent(id, 3));
            Phreeqc.DestroyIPhreeqc(id);
        }
    }
}
