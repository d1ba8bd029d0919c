/*
 * Asks the user, one key press at a time, whether to clear each of three temp folders, then loops
 * forever emptying the chosen ones. Each pass lists the folders' top-level files and subfolders,
 * tries to delete each, counts successes and failures per folder, waits one second, and clears the
 * console before printing that pass's counts. All state is held in locals of Main: the three
 * yes/no choices, fixed once the prompts finish, and six counters that are zeroed after every
 * report. The console title and the report show time elapsed since startup.
 */
using Background_windows_storage_cleaner.Logs;
using System;
using System.IO;

namespace Background_windows_storage_cleaner
{
    class Program
    {
        static void Main(string[] args)
        {
            // Captured once, so every pass measures elapsed time from program start rather than
            // from the previous pass.
            DateTime startTime = DateTime.Now;
            // Get the current user name
            string userName = Environment.UserName;

            // The user part of this path and the next comes from Environment.UserName, so for user
            // "alex" it resolves to C:\Users\alex\AppData\Local\Temp.
            string tempFolderPath = $@"C:\Users\{userName}\AppData\Local\Temp";
            // Left unassigned here; the prompt loop below can only leave through Y or N, which
            // both set it, so the compiler accepts its later reads.
            bool TempFolder;

            string localLOWTempFolderPath = $@"C:\Users\{userName}\AppData\LocalLow\Temp";
            bool localLOWTempFolder;

            string CtempFolderPath = $@"C:\Windows\Temp";
            bool CtempFolder;
            
            //Files
            int localtempFiles_Deleted = 0;
            // Subfolders removed or failed are added to these same counters, so each counts items,
            // not just files.
            int localtempFiles_CannotDelete = 0;

            int localLOWtempFiles_Deleted = 0;
            int localLOWtempFiles_CannotDelete = 0;

            int CtempFiles_Deleted = 0;
            int CtempFiles_CannotDelete = 0;

            //--------------------------------------------------------------------------------------
            // Local temp

            Logs.Log.System("Do you want to clear local temp [y or n] [press B to view location]");
            // Repeats until Y or N is pressed; B and any other key go back to reading another key.
            while (true)
            {
                // ReadKey echoes the pressed key, which is why the answer is printed on a fresh
                // line after it.
                var keyInfo = Console.ReadKey().Key;

                switch (keyInfo)
                {
                    case ConsoleKey.Y:
                        Logs.Log.Blank();
                        Logs.Log.System("\nYou answered");
                        Logs.Log.System("yes.");
                        TempFolder = true;
                        break;
                    case ConsoleKey.N:
                        Logs.Log.Blank();
                        Logs.Log.System("\nYou answered");
                        Logs.Log.System("no.");
                        TempFolder = false;
                        break;
                    case ConsoleKey.B:
                        // Opens the folder in Explorer and reprints the prompt, leaving the choice
                        // still unset so the user must still answer Y or N.
                        Console.Clear();
                        Logs.Log.System($"\nThe location of the local temp folder is {tempFolderPath}");

                        // view local temp
                        System.Diagnostics.Process.Start("explorer.exe", tempFolderPath);
                        Logs.Log.System("Do you want to clear local temp [y or n] [press B to view location]");

                        continue; // Continue the loop
                    // Keys other than Y, N and B change nothing and just print a hint, so a stray
                    // key cannot select either answer.
                    default:
                        Logs.Log.System("\nInvalid input. Please press y, n or b.");
                        continue; // Continue the loop
                }

                // Reached only from the Y and N cases, because the other cases skip it with
                // continue.
                break; // Break the loop if a valid input is received
            }
            // Clears the prompt and answer so the next question starts on an empty screen.
            Console.Clear();

            //--------------------------------------------------------------------------------------
            // Local LOW temp

            Logs.Log.System("Do you want to clear local low temp [y or n] [press B to view location]");
            // Same Y/N/B loop as above, here for the LocalLow temp folder.
            while (true)
            {
                var keyInfo = Console.ReadKey().Key;

                switch (keyInfo)
                {
                    case ConsoleKey.Y:
                        Logs.Log.Blank();
                        Logs.Log.System("\nYou answered");
                        Logs.Log.System("yes.");
                        localLOWTempFolder = true;
                        break;
                    case ConsoleKey.N:
                        Logs.Log.Blank();
                        Logs.Log.System("\nYou answered");
                        Logs.Log.System("no.");
                        localLOWTempFolder = false;
                        break;
                    case ConsoleKey.B:
                        Console.Clear();
                        Logs.Log.System($"\nThe location of the local low temp folder is {localLOWTempFolderPath}");

                        // view local low temp
                        System.Diagnostics.Process.Start("explorer.exe", localLOWTempFolderPath);
                        Logs.Log.System("Do you want to clear local low temp [y or n] [press B to view location]");

                        continue; // Continue the loop
                    default:
                        Logs.Log.System("\nInvalid input. Please press y, n or b.");
                        continue; // Continue the loop
                }

                break; // Break the loop if a valid input is received
            }
            Console.Clear();

            //--------------------------------------------------------------------------------------
            // C: temp

            Logs.Log.System("Do you want to clear C: temp [y or n] [press B to view location]");
            // Same loop for the system-wide Windows temp folder.
            while (true)
            {
                var keyInfo = Console.ReadKey().Key;

                switch (keyInfo)
                {
                    case ConsoleKey.Y:
                        Logs.Log.Blank();
                        Logs.Log.System("\nYou answered");
                        Logs.Log.System("yes.");
                        CtempFolder = true;
                        break;
                    case ConsoleKey.N:
                        Logs.Log.Blank();
                        Logs.Log.System("\nYou answered");
                        Logs.Log.System("no.");
                        CtempFolder = false;
                        break;
                    case ConsoleKey.B:
                        Console.Clear();
                        Logs.Log.System($"\nThe location of the C: temp folder is {CtempFolderPath}");

                        // view C: temp
                        System.Diagnostics.Process.Start("explorer.exe", CtempFolderPath);
                        Logs.Log.System("Do you want to clear C: temp [y or n] [press B to view location]");

                        continue; // Continue the loop
                    default:
                        Logs.Log.System("\nInvalid input. Please press y, n or b.");
                        continue; // Continue the loop
                }

                break; // Break the loop if a valid input is received
            }
            Console.Clear();

            //--------------------------------------------------------------------------------------
            // Show options ...
            Console.WriteLine($"local temp is {TempFolder}");
            Console.WriteLine($"local low temp is {localLOWTempFolder}");
            Console.WriteLine($"C: temp is {CtempFolder}");

            // Main loop
            while (true)
            {
                // Listings are taken fresh at the start of every pass, so files created after the
                // previous pass are picked up; a missing folder yields an empty array and that
                // folder is skipped for the pass instead of throwing.
                string[] tempFiles = Directory.Exists(tempFolderPath) ? Directory.GetFiles(tempFolderPath) : Array.Empty<string>();
                string[] tempFolders = Directory.Exists(tempFolderPath) ? Directory.GetDirectories(tempFolderPath) : Array.Empty<string>();
                string[] localLOWTempFiles = Directory.Exists(localLOWTempFolderPath) ? Directory.GetFiles(localLOWTempFolderPath) : Array.Empty<string>();
                string[] localLOWTempFolders = Directory.Exists(localLOWTempFolderPath) ? Directory.GetDirectories(localLOWTempFolderPath) : Array.Empty<string>();
                string[] CtempFiles = Directory.Exists(CtempFolderPath) ? Directory.GetFiles(CtempFolderPath) : Array.Empty<string>();
                string[] CtempFolders = Directory.Exists(CtempFolderPath) ? Directory.GetDirectories(CtempFolderPath) : Array.Empty<string>();

                // Calculate the time spent since the start of the program
                DateTime currentTime = DateTime.Now;
                // Computed before deleting, so the title and the printed time show when the pass
                // began, not when it finished.
                TimeSpan timeSpent = currentTime - startTime;

                // Update the console title with the time spent
                Console.Title = $"Background windows storage cleaner {timeSpent}";

                // temp files
                if (TempFolder == true)
                {
                    // Any exception, such as a file still open in another process, only increments
                    // the failure counter, and the loop moves on to the next file.
                    foreach (string s in tempFiles)
                    {
                        try
                        {
                            File.Delete(s);
                            localtempFiles_Deleted++;
                        }
                        catch (Exception ex)
                        {
                            localtempFiles_CannotDelete++;
                        }
                    }

                    // Each top-level subfolder counts as one item, however many files it holds.
                    foreach (string sf in tempFolders)
                    {
                        try
                        {
                            // A subfolder that fails here is listed again on the next pass and
                            // retried, so a locked one adds one failure per pass.
                            Directory.Delete(sf, true); // Set the second parameter to true to delete non-empty directories
                            localtempFiles_Deleted++;
                        }
                        catch (Exception ex)
                        {
                            localtempFiles_CannotDelete++;
                        }
                    }
                }

                // localLOW
                if (localLOWTempFolder == true)
                {
                    foreach (string s in localLOWTempFiles)
                    {
                        try
                        {
                            File.Delete(s);
                            localLOWtempFiles_Deleted++;
                        }
                        catch (Exception ex)
                        {
                            localLOWtempFiles_CannotDelete++;
                        }
                    }

                    foreach (string sf in localLOWTempFolders)
                    {
                        try
                        {
                            Directory.Delete(sf, true); // Set the second parameter to true to delete non-empty directories
                            localLOWtempFiles_Deleted++;
                        }
                        catch (Exception ex)
                        {
                            localLOWtempFiles_CannotDelete++;
                        }
                    }
                }

                // C: temp
                if (CtempFolder == true)
                {
                    foreach (string s in CtempFiles)
                    {
                        try
                        {
                            File.Delete(s);
                            CtempFiles_Deleted++;
                        }
                        catch (Exception ex)
                        {
                            CtempFiles_CannotDelete++;
                        }
                    }

                    foreach (string sf in CtempFolders)
                    {
                        try
                        {
                            Directory.Delete(sf, true); // Set the second parameter to true to delete non-empty directories
                            CtempFiles_Deleted++;
                        }
                        catch (Exception ex)
                        {
                            CtempFiles_CannotDelete++;
                        }
                    }
                }
                // Paces the loop at about one pass per second plus the time the deletions take.
                System.Threading.Thread.Sleep(1000);


                // Clear the console
                Console.Clear();

                // Worked example: if local temp removes 3 files and 1 folder and C: temp fails on
                // 2 items, the report shows 4 deleted and 2 failed for this pass.
                int TotalcompleteDeleted = localtempFiles_Deleted + localLOWtempFiles_Deleted + CtempFiles_Deleted;
                int TotalFailedToDelete = localtempFiles_CannotDelete + localLOWtempFiles_CannotDelete + CtempFiles_CannotDelete;

                Logs.Log.Success($"Total items deleted in local temp: {localtempFiles_Deleted}");
                Logs.Log.Success($"Total items deleted in local low temp: {localLOWtempFiles_Deleted}");
                Logs.Log.Success($"Total items deleted in C: temp: {CtempFiles_Deleted}");
                Logs.Log.Success($"Total items deleted: {TotalcompleteDeleted}");
                Logs.Log.Error($"Failed to remove {localtempFiles_CannotDelete} on local temp");
                Logs.Log.Error($"Failed to remove {localLOWtempFiles_CannotDelete} on local low temp");
                Logs.Log.Error($"Failed to remove {CtempFiles_CannotDelete} on C: temp");
                Logs.Log.Error($"Failed to remove {TotalFailedToDelete} total");


                // Print the time spent in cyan
                Console.ForegroundColor = ConsoleColor.Cyan;
                // Printed with the default TimeSpan format, for example 00:01:05.1234567 after one
                // minute five seconds.
                Console.WriteLine(timeSpent);
                Console.ResetColor();

                // Zeroing here makes each report show only the pass just finished; without it the
                // numbers would keep adding up across passes, so a locked file failing every
                // second would inflate the failure total without bound.
                localtempFiles_Deleted = 0;
                localLOWtempFiles_Deleted = 0;
                CtempFiles_Deleted = 0;

                localtempFiles_CannotDelete = 0;
                localLOWtempFiles_CannotDelete = 0;
                CtempFiles_CannotDelete = 0;
            }
        }
    }
}
