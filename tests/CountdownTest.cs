/*
 * Starts the companion and server as mono processes, calls GetInt(n) on port 8002 and expects 0,
 * then checks each process's printed countdown before stopping it. Any process still running is
 * killed in the finally block.
 */
using System.Diagnostics;
using System.ServiceModel;
using System.Threading.Tasks;
using Xunit;
using static Server.lab5;

public class CountdownTest
{
    static Process Start(string exe, string ready)
    {
        Process p = Process.Start(new ProcessStartInfo("mono", exe)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        Assert.Equal(ready, Line(p));
        return p;
    }

    static string Line(Process p)
    {
        Task<string> line = p.StandardOutput.ReadLineAsync();
        // Wait returns false after ten seconds, failing the test instead of blocking on a silent
        // process.
        Assert.True(line.Wait(10000));
        return line.Result;
    }

    static void Stop(Process p, string[] printed)
    {
        foreach (string n in printed) Assert.Equal(n, Line(p));
        // The empty line ends the companion's waiting Console.ReadLine so its host closes.
        p.StandardInput.WriteLine();
        Assert.True(p.WaitForExit(10000));
        // After exit, an empty remainder proves nothing beyond the expected lines was printed.
        Assert.Equal("", p.StandardOutput.ReadToEnd());
    }

    /// <summary>
    /// For 5 the numbers alternate: server 5, companion 4, server 3, companion 2, server 1,
    /// companion 0, where Num &gt; 0 fails and the calls stop.
    /// </summary>
    [Theory]
    [InlineData(5, new[] { "5", "3", "1" }, new[] { "4", "2", "0" })]
    [InlineData(0, new[] { "0" }, new string[0])]
    public void GetIntCountsDownWithCompanion(int n, string[] server, string[] companion)
    {
        Process companionProcess = Start("Companion.exe", "Companion ready");
        Process serverProcess = Start("Program.exe", "Server1 ready");
        try
        {
            using (ChannelFactory<IMyService> factory = new ChannelFactory<IMyService>(
                new BasicHttpBinding(), new EndpointAddress("http://localhost:8002/MyService")))
                Assert.Equal(0, factory.CreateChannel().GetInt(n));
            Stop(companionProcess, companion);
            Stop(serverProcess, server);
        }
        finally
        {
            if (!companionProcess.HasExited) companionProcess.Kill();
            if (!serverProcess.HasExited) serverProcess.Kill();
        }
    }
}
