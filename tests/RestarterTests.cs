/*
 * Runs the built restarter as a child process and checks its console output. In the stubs folder
 * it expects the server banner, a restart message, then the banner again. In an empty temporary
 * folder it expects the missing-server message. Both tests share Run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class RestarterTests
{
    [Fact]
    public void RestartsTheServerEachTimeItStops()
    {
        string Stubs = Path.Combine(AppContext.BaseDirectory, "../../../../stubs");
        // [\s\S]* also matches newlines, so the three messages may be on separate lines but must
        // come in this order.
        string Pattern = "Stand-in game server running[\\s\\S]*Rechargement[\\s\\S]*Stand-in game server running";
        Assert.Matches(Pattern, Run(Stubs, Pattern));
    }

    [Fact]
    public void SaysSoWhenTheServerIsMissing()
    {
        string Folder = Directory.CreateTempSubdirectory().FullName;
        Assert.Contains("n'a pas été trouvé", Run(Folder, "n'a pas été trouvé"));
        // Runs after Run has killed the process tree, so the program no longer uses the folder.
        Directory.Delete(Folder);
    }

    // Starts the built program in the folder and reads its output until the pattern shows or 30 seconds pass,
    // then stops the program and all it started.
    static string Run(string Folder, string Pattern)
    {
        ProcessStartInfo Start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Restarter.dll") });
        Start.WorkingDirectory = Folder;
        Start.RedirectStandardOutput = true;
        Process Program = Process.Start(Start);
        string Output = "";
        char[] Buffer = new char[4096];
        Stopwatch Clock = Stopwatch.StartNew();
        // The pattern is checked against all output so far, because one match may span several
        // reads.
        while (!Regex.IsMatch(Output, Pattern) && Clock.Elapsed.TotalSeconds < 30)
        {
            Task<int> Read = Program.StandardOutput.ReadAsync(Buffer, 0, Buffer.Length);
            // A result of 0 means the stream closed because the program exited, and a read still
            // pending after 30 seconds also ends the loop.
            if (!Read.Wait(30000) || Read.Result == 0)
                break;
            Output += new string(Buffer, 0, Read.Result);
        }
        // Passing true also kills the processes the program started, such as the server.
        Program.Kill(true);
        Program.WaitForExit(10000);
        return Output;
    }
}
