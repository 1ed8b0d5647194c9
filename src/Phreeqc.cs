/*
 * Exposes a native library to .NET as static methods of one class, all bound by P/Invoke to
 * IPhreeqcCOM.dll with the cdecl calling convention. Every import except CreateIPhreeqc takes an
 * int ID as its first argument, and DestroyIPhreeqc takes that ID back, so any state between calls
 * lives on the native side behind the ID rather than in managed fields. Imports that hand out text
 * are declared privately as returning IntPtr, and a public wrapper of the same name copies that
 * pointer into a managed string and trims it. Text goes in as ANSI strings to the load,
 * accumulate, run and set imports and comes back out through the getters.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PhreeqcCOM
{
    /// <summary>
    /// Has no instance fields, so creating an object of it carries nothing; callers use the static
    /// members directly. IPQ_OK and VR_OK are the implicit zero, and the failure codes run from -1
    /// downward, with VRESULT lacking the bad-instance code. AddError, AddWarning, LoadDatabase and
    /// LoadDatabaseString return plain int although their comments list IPQ codes, so a caller
    /// compares against (int)IPQ_RESULT.IPQ_OK, which is 0. String arguments use the default Ansi
    /// char set, bool results use the default 4-byte BOOL marshaling, and GetSelectedOutputValue2
    /// passes a StringBuilder as a writable buffer whose capacity goes in svalue_length.
    /// </summary>
    public class Phreeqc
    {
        /* ---------------------------------------------------------------------- */
        /* ENUM IPQ_RESULT*/
        /* ---------------------------------------------------------------------- */
        public enum IPQ_RESULT { IPQ_OK, IPQ_OUTOFMEMORY = -1, IPQ_BADVARTYPE = -2, IPQ_INVALIDARG = -3, IPQ_INVALIDROW = -4, IPQ_INVALIDCOL = -5, IPQ_BADINSTANCE = -6 }

        /* ---------------------------------------------------------------------- */
        /* ENUM VRESULT*/
        /* ---------------------------------------------------------------------- */
        public enum VRESULT { VR_OK, VR_OUTOFMEMORY = -1, VR_BADVARTYPE = -2, VR_INVALIDARG = -3, VR_INVALIDROW = -4, VR_INVALIDCOL = -5 }

        /* ---------------------------------------------------------------------- */
        /* ENUM VAR_TYPE*/
        /* ---------------------------------------------------------------------- */
        public enum VAR_TYPE { TT_EMPTY, TT_ERROR, TT_LONG, TT_DOUBLE, TT_STRING }

        /* --------------------------------------------------------------------- */
        /* FUNCTION AddError (__cdecl for IPQ_API)*/
        /* returns IPQ_OK, IPQ_OUTOFMEMORY, IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int AddError(int ID, String error_msg);

        /* --------------------------------------------------------------------- */
        /* FUNCTION CreateIPhreeqc (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention=CallingConvention.Cdecl )]
        public static extern int CreateIPhreeqc();

        /* --------------------------------------------------------------------- */
        /* FUNCTION DestroyIPhreeqc (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT DestroyIPhreeqc(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetComponent (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetComponent", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetComponent(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetComponentCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetComponentCount(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetCurrentSelectedOutputUserNumber (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCurrentSelectedOutputUserNumber(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetErrorFileName (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetErrorFileName", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetErrorFileName(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetErrorFileOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetErrorFileOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetErrorString (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetErrorString", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetErrorString(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetErrorStringLine (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetErrorStringLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetErrorStringLine(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetErrorStringLineCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetErrorStringLineCount(int Id);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetErrorStringOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetErrorStringOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetLogFileName (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetLogFileName", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetLogFileName(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetLogFileOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLogFileOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetLogString (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetLogString", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetLogString(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetLogStringLine (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad or nth line doesn't exist*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetLogStringLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetLogStringLine(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetLogStringLineCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLogStringLineCount(int Id);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetLogStringOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLogStringOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION OutputErrorString (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void OutputErrorString(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION OutputWarningString (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void OutputWarningString(int ID);

        /* ---------------------------------------------------------------------- */
        /* FUNCTION AddWarning (__cdecl for IPQ_API)*/
        /* ---------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int AddWarning(int ID, String warnMsg);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetDumpFileName (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetDumpFileName", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetDumpFileName(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetDumpFileOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetDumpFileOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetDumpString (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetDumpString", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetDumpString(int ID);
        /* --------------------------------------------------------------------- */
        /* FUNCTION GetDumpStringLine (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad or nth line doesn't exist*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetDumpStringLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetDumpStringLine(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetDumpStringLineCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetDumpStringLineCount(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetDumpStringOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetDumpStringOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION LoadDatabaseString (__cdecl for IPQ_API)*/
        /* returns IPQ_OK, IPQ_OUTOFMEMORY, or IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int LoadDatabaseString(int ID, String dbString);

        /* --------------------------------------------------------------------- */
        /* FUNCTION LoadDatabase (__cdecl for IPQ_API)*/
        /* returns IPQ_OK, IPQ_OUTOFMEMORY, IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int LoadDatabase(int ID, String dbFile);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetOutputFileName (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetOutputFileName", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetOutputFileName(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetOutputFileOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetOutputFileOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetOutputString (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetOutputString", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetOutputString(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetOutputStringLine (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetOutputStringLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetOutputStringLine(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetOutputStringLineCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetOutputStringLineCount(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetOutputStringOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetOutputStringOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetNthSelectedOutputUserNumber (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNthSelectedOutputUserNumber(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputRowCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetSelectedOutputRowCount(int Id);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetSelectedOutputCount(int Id);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputFileName (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetSelectedOutputFileName", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetSelectedOutputFileName(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputFileOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetSelectedOutputFileOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputColumnCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetSelectedOutputColumnCount(int Id);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputString (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetSelectedOutputString", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetSelectedOutputString(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputStringLine (__cdecl for IPQ_API)*/
        /* returns NULL if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetSelectedOutputStringLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetSelectedOutputStringLine(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputStringLineCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetSelectedOutputStringLineCount(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputStringOn (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetSelectedOutputStringOn(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputValue (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetSelectedOutputValue", CallingConvention = CallingConvention.Cdecl)]
        private static extern IPQ_RESULT _GetSelectedOutputValue(int ID, int row, int col, ref Object pVAR);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetSelectedOutputValue2 (__cdecl for IPQ_API)id, row, col, pVARtype, pdresult, pstr, lstr*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT GetSelectedOutputValue2(int ID, int row, int col, ref VAR_TYPE vtype, ref double dvalue,
                                                  StringBuilder svalue, int svalue_length);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetVersionString (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetVersionString", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetVersionString(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetWarningString (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetWarningString", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetWarningString(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetWarningStringLine (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", EntryPoint = "GetWarningStringLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _GetWarningStringLine(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION GetWarningStringLineCount (__cdecl for IPQ_API)*/
        /* returns -1 if self id is bad*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetWarningStringLineCount(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetCurrentSelectedOutputUserNumber (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetCurrentSelectedOutputUserNumber(int ID, int n);

        /* --------------------------------------------------------------------- */
        /* FUNCTION AccumulateLine (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT AccumulateLine(int ID, String line);

        /* --------------------------------------------------------------------- */
        /* FUNCTION ClearAccumulatedLines (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT ClearAccumulatedLines(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION OutputAccumulatedLines (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void OutputAccumulatedLines(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetDumpFileName (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* or IPQ_BADVARTYPE is fileName is not a value, IPQ_INVALIDARG is NULL*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetDumpFileName(int ID, String filename);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetDumpFileOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetDumpFileOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetDumpStringOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetDumpStringOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetErrorFileName (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* or IPQ_BADVARTYPE is fileName is not a value, IPQ_INVALIDARG is NULL*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetErrorFileName(int ID, String filename);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetErrorFileOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetErrorFileOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetErrorStringOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetErrorStringOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetLogFileName (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* or IPQ_BADVARTYPE is fileName is not a value, IPQ_INVALIDARG is NULL*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetLogFileName(int ID, String filename);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetLogFileOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetLogFileOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetLogStringOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetLogStringOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetOutputFileName (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* or IPQ_BADVARTYPE is fileName is not a value, IPQ_INVALIDARG is NULL*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetOutputFileName(int ID, String filename);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetOutputFileOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetOutputFileOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetOutputStringOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetOutputStringOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetSelectedOutputFileName (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* or IPQ_BADVARTYPE is fileName is not a value, IPQ_INVALIDARG is NULL*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetSelectedOutputFileName(int ID, String filename);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetSelectedOutputFileOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK or IPQ_BADINSTANCE*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetSelectedOutputFileOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION SetSelectedOutputStringOn (__cdecl for IPQ_API)*/
        /* returns IPQ_OK*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IPQ_RESULT SetSelectedOutputStringOn(int ID, bool OnOff);

        /* --------------------------------------------------------------------- */
        /* FUNCTION RunAccumulated (__cdecl)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RunAccumulated(int ID);

        /* --------------------------------------------------------------------- */
        /* FUNCTION RunFile (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RunFile(int ID, String filename);

        /* --------------------------------------------------------------------- */
        /* FUNCTION RunString (__cdecl for IPQ_API)*/
        /* --------------------------------------------------------------------- */
        [DllImport("IPhreeqcCOM.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RunString(int ID, String RunString);

        /// <summary>
        /// Gives the n-th component as a managed string; n is passed through unchanged, so its
        /// valid range and whether it starts at zero or one are decided natively, and
        /// GetComponentCount supplies the count a caller loops against.
        /// </summary>
        public static String GetComponent(int ID, int n)
        {
            // The pointer refers to memory this wrapper neither allocates nor frees; it is read
            // exactly once, by the conversion on the next line, and then dropped.
            IntPtr pv = _GetComponent(ID, n);
            // PtrToStringAnsi copies bytes up to the first zero byte into a new string using the
            // ANSI code page, and Trim then removes whitespace at both ends, so native text "  abc
            // \n" comes back as "abc".
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Reads back the file name currently set for error output, the counterpart of
        /// SetErrorFileName.
        /// </summary>
        public static String GetErrorFileName(int ID)
        {
            // Fetched fresh on every call, so the result reflects the latest SetErrorFileName for
            // this ID rather than any cached managed value.
            IntPtr pv = _GetErrorFileName(ID);
            // Because of Trim, a name set as " err.txt " reads back as "err.txt", so comparing the
            // result with the string passed to SetErrorFileName only matches when that string had
            // no outer whitespace.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the whole error buffer as one string, in contrast to GetErrorStringLine, which
        /// returns a single line; the result is a copy, so it does not change if later runs add
        /// errors, and the method has to be called again to see them.
        /// </summary>
        public static String GetErrorString(int ID)
        {
            // The pointer is valid only for the duration of this call's use here; nothing keeps it
            // for a second read.
            IntPtr pv = _GetErrorString(ID);
            // Trim applies to the buffer as a whole, so only the first line's leading whitespace
            // and the last line's trailing newline go; for "a\nb\n" the result is "a\nb", and
            // inner line breaks stay.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Fetches one line of the error buffer; GetErrorStringLineCount gives how many there are,
        /// and n is forwarded as given.
        /// </summary>
        public static String GetErrorStringLine(int ID, int n)
        {
            // Each call crosses into native code once, so reading all lines costs one count call
            // plus one call per line.
            IntPtr pv = _GetErrorStringLine(ID, n);
            // Each line is trimmed on its own, so joining the results of every line differs from
            // GetErrorString: a line "   x" comes back as "x", losing indentation that the
            // full-buffer getter keeps for every line but the first.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the log file name as set natively for this ID, paired with SetLogFileName and
        /// GetLogFileOn.
        /// </summary>
        public static String GetLogFileName(int ID)
        {
            // The native result is a raw char pointer, which is why the extern is private and
            // returns IntPtr instead of String.
            IntPtr pv = _GetLogFileName(ID);
            // The copy is decoded with the ANSI code page, so a file name containing characters
            // outside that code page comes back as whatever those bytes mean in it.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the complete log text as one trimmed string; GetLogStringOn and SetLogStringOn
        /// govern the log string, so what comes back depends on those settings for this ID.
        /// </summary>
        public static String GetLogString(int ID)
        {
            // One call per read; holding the returned managed string is safe across later native
            // calls because it is an independent copy.
            IntPtr pv = _GetLogString(ID);
            // Trailing blank lines at the end of the log are removed together with the final
            // newline, so "x\n\n\n" becomes "x".
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns line n of the log text, trimmed; GetLogStringLineCount supplies the number of
        /// lines to iterate.
        /// </summary>
        public static String GetLogStringLine(int ID, int n)
        {
            // Both ID and n are forwarded without any managed-side range check, so out-of-range
            // values reach the native call unchanged.
            IntPtr pv = _GetLogStringLine(ID, n);
            // A line consisting only of spaces or tabs trims to the empty string "", which a
            // caller cannot tell apart from a line that was empty to begin with.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the name of the dump file for this ID, the read side of SetDumpFileName.
        /// </summary>
        public static String GetDumpFileName(int ID)
        {
            // Same shape as the other name getters: a private IntPtr import followed by an ANSI
            // copy.
            IntPtr pv = _GetDumpFileName(ID);
            // Outer whitespace is removed, so a name set with leading or trailing spaces does not
            // read back byte for byte.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the entire dump text trimmed as a single string, whereas GetDumpStringLine reads
        /// it one line at a time.
        /// </summary>
        public static String GetDumpString(int ID)
        {
            // The native buffer is read through this pointer only once, immediately below.
            IntPtr pv = _GetDumpString(ID);
            // Copying up to the first zero byte means the result ends at that byte; Trim then
            // strips the final newline, so "d1\nd2\n" yields "d1\nd2".
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Gives line n of the dump text; pair it with GetDumpStringLineCount to walk all lines.
        /// </summary>
        public static String GetDumpStringLine(int ID, int n)
        {
            // n passes straight through, so the numbering base follows the native side.
            IntPtr pv = _GetDumpStringLine(ID, n);
            // Per-line trimming drops any leading indentation, so a dump line "  key 1" arrives as
            // "key 1".
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the output file name currently configured for this ID, matching
        /// SetOutputFileName.
        /// </summary>
        public static String GetOutputFileName(int ID)
        {
            // Like every text getter here, the extern returns IntPtr because the string needs
            // converting by hand with PtrToStringAnsi.
            IntPtr pv = _GetOutputFileName(ID);
            // The copy is independent of the native memory, so the string remains usable after
            // DestroyIPhreeqc is called for this ID.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the full output text as one string, with leading whitespace of the first line
        /// and trailing whitespace of the last removed.
        /// </summary>
        public static String GetOutputString(int ID)
        {
            // The latest output for this ID is fetched on each call rather than stored in the
            // class.
            IntPtr pv = _GetOutputString(ID);
            // For a buffer "\n\nresult\n" the leading newlines are trimmed as well, giving
            // "result".
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns one line of the output text, trimmed; GetOutputStringLineCount tells how many
        /// lines exist.
        /// </summary>
        public static String GetOutputStringLine(int ID, int n)
        {
            // No managed bounds check on n; the native call receives it as passed.
            IntPtr pv = _GetOutputStringLine(ID, n);
            // Trimming each line independently means column alignment built from leading spaces is
            // lost when the output is read line by line.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Reads the selected-output file name for this ID, the counterpart of
        /// SetSelectedOutputFileName.
        /// </summary>
        public static String GetSelectedOutputFileName(int ID)
        {
            // The name comes from the native instance, so it reflects SetSelectedOutputFileName
            // calls made through the same ID.
            IntPtr pv = _GetSelectedOutputFileName(ID);
            // After Trim, a stored name "  so.txt" is returned as "so.txt".
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns the whole selected-output text as a single trimmed string, an alternative to
        /// reading it line by line or cell by cell.
        /// </summary>
        public static String GetSelectedOutputString(int ID)
        {
            // A single native call yields the full buffer, with no row or column addressing
            // involved.
            IntPtr pv = _GetSelectedOutputString(ID);
            // Tab or space padding at the very start and end is dropped by Trim, so a text ending
            // with "1\t2\t\n" comes back ending "1\t2".
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns line n of the selected-output text; GetSelectedOutputStringLineCount gives the
        /// line count to loop against.
        /// </summary>
        public static String GetSelectedOutputStringLine(int ID, int n)
        {
            // n is passed through unchanged, like the other line getters.
            IntPtr pv = _GetSelectedOutputStringLine(ID, n);
            // Trim removes a leading tab on that line too, so an empty first field separated by a
            // tab disappears and the remaining fields shift left when the line is split on tabs.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Reads one cell of the selected output at row and col into pVAR; because pVAR is a ref
        /// object, default interop marshals it as a VARIANT both into and out of the native call,
        /// so its incoming value is sent along too. Check the returned IPQ_RESULT, which can carry
        /// IPQ_INVALIDROW or IPQ_INVALIDCOL, before using pVAR.
        /// </summary>
        public static IPQ_RESULT GetSelectedOutputValue(int ID, int row, int col, ref Object pVAR)
        {
            // Forwards without conversion or trimming, unlike the string wrappers;
            // GetSelectedOutputValue2 is the variant that instead returns a VAR_TYPE tag, a double
            // and a text buffer as separate out parameters.
            return _GetSelectedOutputValue(ID, row, col, ref pVAR);
        }
        /// <summary>
        /// Returns the version text reported by the native side for this ID, trimmed.
        /// </summary>
        public static String GetVersionString(int ID)
        {
            // The text is fetched through the same IntPtr path as the other getters.
            IntPtr pv = _GetVersionString(ID);
            // Trailing newline or padding in the version text is removed by Trim before it reaches
            // the caller.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns all warning text for this ID as one string; AddWarning adds to it and
        /// OutputWarningString emits it natively.
        /// </summary>
        public static String GetWarningString(int ID)
        {
            // A copy is taken on each call, so warnings added after this call appear only on the
            // next read.
            IntPtr pv = _GetWarningString(ID);
            // Multi-line warning text keeps its inner line breaks, and only the outer whitespace
            // is removed.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Returns warning line n, trimmed; GetWarningStringLineCount supplies the count for a
        /// loop.
        /// </summary>
        public static String GetWarningStringLine(int ID, int n)
        {
            // n goes to the native call unchanged, so the valid range is decided there.
            IntPtr pv = _GetWarningStringLine(ID, n);
            // As with the other line getters, indentation on the line is lost through Trim.
            return Marshal.PtrToStringAnsi(pv).Trim();
        }
        /// <summary>
        /// Prints a message and ends the process, so it never returns to its caller and code after
        /// the call does not run; any DestroyIPhreeqc calls for IDs still open have to be made
        /// before calling it.
        /// </summary>
        public static void HandleError(string text)
        {
            // Writes to standard output, not standard error, so the message is mixed into normal
            // console output.
            Console.WriteLine(text);
            // Environment.Exit ends the whole process with exit code -1 from whatever thread calls
            // it; it is not an exception, so no catch block in a caller can intercept it, and
            // finally blocks around the call do not run.
            Environment.Exit(-1);                                     
        }
    }

}
