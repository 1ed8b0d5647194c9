/*
 * Runs an input file against a database through the engine and prints the results. It creates an
 * instance, loads the database named by the first argument and runs the file named by the second.
 * It then prints the captured output text and the selected-output table row by row, header row
 * first, each cell right-aligned in 14 characters, and destroys the instance.
 */
using System;
using System.Text;
using PhreeqcCOM;

namespace PhreeqcCOM.Example
{
    /// <summary>
    /// The library's start: runs an input file on a database and prints the output text and the
    /// selected-output table. Usage: Example DATABASE INPUT
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            int id = Phreeqc.CreateIPhreeqc();
            if (Phreeqc.LoadDatabase(id, args[0]) != 0)
                Phreeqc.HandleError(Phreeqc.GetErrorString(id));
            // Output text is kept only while this flag is on, so it must be set before RunFile.
            Phreeqc.SetOutputStringOn(id, true);
            if (Phreeqc.RunFile(id, args[1]) != 0)
                Phreeqc.HandleError(Phreeqc.GetErrorString(id));
            Console.WriteLine(Phreeqc.GetOutputString(id));
            Phreeqc.VAR_TYPE type = Phreeqc.VAR_TYPE.TT_EMPTY;
            double value = 0;
            StringBuilder cell = new StringBuilder(100);
            for (int row = 0; row < Phreeqc.GetSelectedOutputRowCount(id); row++)
            {
                StringBuilder line = new StringBuilder();
                for (int col = 0; col < Phreeqc.GetSelectedOutputColumnCount(id); col++)
                {
                    Phreeqc.GetSelectedOutputValue2(id, row, col, ref type, ref value, cell, cell.Capacity);
                    line.Append(cell.ToString().PadLeft(14));
                }
                Console.WriteLine(line);
            }
            Phreeqc.DestroyIPhreeqc(id);
        }
    }
}
