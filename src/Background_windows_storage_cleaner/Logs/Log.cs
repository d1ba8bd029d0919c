/*
 * Console helpers that print one line with a severity prefix in its own foreground color; Warning,
 * Success, Error and System restore the default color after writing, so each call shows up colored
 * without tinting later plain output.
 */
using System;

namespace Background_windows_storage_cleaner.Logs
{
    class Log
    {
        public static void Warning(string message)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("Warning: " + message);
            Console.ResetColor();
        }

        public static void Success(string message)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("Success: " + message);
            Console.ResetColor();
        }

        public static void Error(string message)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Error: " + message);
            Console.ResetColor();
        }

        public static void System(string message)
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine("System: " + message);
            Console.ResetColor();
        }

        /// <summary>
        /// Writes an empty line and, unlike the other helpers, leaves the foreground color cyan, so
        /// later Console.WriteLine calls stay cyan until something resets it.
        /// </summary>
        public static void Blank()
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine("");
        }
    }
}
