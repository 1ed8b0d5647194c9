using System;
using System.IO;
using System.Runtime.InteropServices;
using PhreeqcCOM;
using Xunit;

// The engine is called from one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhreeqcCOM.Tests
{
    /// <summary>
    /// What the tests share: a small database, an instance that has loaded it, and what the engine
    /// prints to the process's own standard output.
    /// </summary>
    static class Engine
    {
        public const string Database = "SOLUTION_MASTER_SPECIES\nH H+ -1 H 1.008\nCa Ca+2 0 Ca 40.08\nNa Na+ 0 Na 22.99\nCl Cl- 0 Cl 35.45\nEND\n";

        public static int Loaded()
        {
            int id = Phreeqc.CreateIPhreeqc();
            Assert.Equal(0, Phreeqc.LoadDatabaseString(id, Database));
            return id;
        }

        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int close(int fd);

        /// <summary>Runs print with file descriptor 1 sent to a file, and returns what it wrote.</summary>
        public static string Stdout(Action print)
        {
            string path = Path.GetTempFileName();
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Write))
            {
                int saved = dup(1);
                dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
                print();
                dup2(saved, 1);
                close(saved);
            }
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }
    }
}
