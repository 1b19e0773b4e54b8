/*
 * Runs a console supervisor that starts the external program "Shoot Emulator V3", waits for it to
 * exit, logs a timestamped notice and starts it again. Each restart is a recursive StartHolo call,
 * so control leaves the try block only when launching or waiting throws, and then it stops in an
 * endless loop.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

class Restarter
{
    static void Main()
    {
        Console.CursorVisible = false;
        Console.Title = "Shoot Emulator V3 Reloader";
        Console.WriteLine("Little Holo Restarter - by Quararex (ragezone name)");
        Console.ForegroundColor = ConsoleColor.White;
        Console.WriteLine("Ce systéme permet de relancer le serveur quand il s'arréte.");
        Console.ForegroundColor = ConsoleColor.White;
        Console.WriteLine("Code source pris sur ragezone.");
        Console.WriteLine();
        Console.ForegroundColor = ConsoleColor.White;
        Console.Write("[");
        // DateTime.Now.ToString() follows the current culture, so the timestamp's layout depends
        // on system settings.
        string Date = DateTime.Now.ToString();
        Console.Write(Date + "] ");
        Console.ForegroundColor = ConsoleColor.White;
        Console.Write("Chargement De Shoot Emulator");
        Console.WriteLine();
        StartHolo();
    }

    static void StartHolo()
    {
        try
        {
            Process StartProgram = new Process();
            StartProgram.StartInfo.FileName = "Shoot Emulator V3";
            StartProgram.Start();
            // Blocks until the child exits for any reason, normal or not; either way the code
            // below relaunches it.
            StartProgram.WaitForExit();
            StartProgram.Dispose();
            Console.ForegroundColor = ConsoleColor.White;
            Console.Write("[");
            string Date = DateTime.Now.ToString();
            Console.Write(Date + "] ");
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.Write("Shoot Emulator vient de s'arreter. Rechargement...\n");
            Console.ForegroundColor = ConsoleColor.White;
            Console.Beep();
            // Restarting by recursion means control never returns to Main.
            StartHolo();
        }
        catch (Exception Error)
        {
            Console.Beep();
            Console.ForegroundColor = ConsoleColor.White;
            Console.Write("[");
            string Date = DateTime.Now.ToString();
            Console.Write(Date + "] ");
            Console.ForegroundColor = ConsoleColor.Yellow;
            // Error code 2 means the file was not found, on Windows and Linux alike; any other cause is shown as it is.
            Console.Write(Error is Win32Exception { NativeErrorCode: 2 } ? "Shoot Emulator n'a pas été trouvé, merci de mettre ce logiciel dans le dossier du serveur !" : Error.Message);
        }

        // Reached only after the catch; the empty loop keeps the program running, leaving the
        // error on the console.
        while (true)
        {
        }
    }
}
