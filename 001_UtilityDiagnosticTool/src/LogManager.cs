/*
 * Appends timestamped lines to per-day log files under a Log folder in the current working
 * directory. Program messages go to the PRG subfolder, and two other categories go to the D30S and
 * SN subfolders. The three writers share one lock.
 */
using System;
using System.IO;
using System.Timers;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// LogManager - use to log program and user operation error
    /// </summary>
    internal class LogManager
    {
        /// <summary>
        /// A single lock for all three writers, so calls within this process write one at a time
        /// even when they target different files. It does not coordinate with other processes.
        /// </summary>
        static object locker = new object();
        public static void WriteProgramLog(params string[] logs)
        {
            lock (locker)
            {
                // Environment.CurrentDirectory follows the process working directory, which may
                // differ from the executable's folder.
                string prgLogPath = Environment.CurrentDirectory + "\\Log";
                if (!Directory.Exists(prgLogPath + "\\PRG"))
                    Directory.CreateDirectory(prgLogPath + "\\PRG");
                // Year, month and day are not zero-padded, so a single-digit month or day appears
                // as one digit in the file name. A new file starts each day.
                prgLogPath = prgLogPath + "\\PRG" + "\\" + DateTime.Now.Year + '-' + DateTime.Now.Month + '-' + DateTime.Now.Day + "_program.log";
                // Append mode creates the file if it does not exist. Passing no strings still
                // creates the folder and an empty file.
                StreamWriter sw = new StreamWriter(prgLogPath, true);
                foreach (var log in logs)
                    sw.WriteLine(string.Format("[{0}] {1}", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:ffff"), log));
                sw.Close();
            }
        }

        public static void WriteD30S_CheckCode(params string[] logs)
        {
            lock (locker)
            {
                string prgLogPath = Environment.CurrentDirectory + "\\Log";
                if (!Directory.Exists(prgLogPath + "\\D30S"))
                    Directory.CreateDirectory(prgLogPath + "\\D30S");
                prgLogPath = prgLogPath + "\\D30S" + "\\" + DateTime.Now.Year + '-' + DateTime.Now.Month + '-' + DateTime.Now.Day + "_program.txt";
                StreamWriter sw = new StreamWriter(prgLogPath, true);
                foreach (var log in logs)
                    sw.WriteLine(string.Format("{0},{1}", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:ffff"), log));
                sw.Close();
            }
        }


        public static void WriteSetSN_log(params string[] logs)
        {
            lock (locker)
            {
                string prgLogPath = Environment.CurrentDirectory + "\\Log";
                if (!Directory.Exists(prgLogPath + "\\SN"))
                    Directory.CreateDirectory(prgLogPath + "\\SN");
                prgLogPath = prgLogPath + "\\SN" + "\\" + DateTime.Now.Year + '-' + DateTime.Now.Month + '-' + DateTime.Now.Day + "_program.txt";
                StreamWriter sw = new StreamWriter(prgLogPath, true);
                foreach (var log in logs)
                    sw.WriteLine(string.Format("{0},{1}", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:ffff"), log));
                sw.Close();
            }
        }

    }


}
