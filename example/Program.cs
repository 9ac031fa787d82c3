/*
 * Reads commands from standard input until end of input and echoes each one with "> " before its
 * output. Blank lines and lines starting with # are skipped without an echo. Five frames run
 * before the first command so the launch can start.
 */
using System;
using System.Globalization;

/// <summary>
/// Starts the game and reads one command a line from standard input:
/// wait S | click NAME | slider NAME V | drag X1 Y1 X2 Y2 | shake | pause | resume | show
/// </summary>
public static class Program
{
    public static void Main()
    {
        var host = new GameHost();
        host.Frames(5);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets runs of spaces separate arguments.
            var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            // Invariant culture makes "0.5" parse the same under any system locale.
            float Number(int i) => float.Parse(args[i], CultureInfo.InvariantCulture);
            switch (args[0])
            {
                case "wait":
                    host.Wait(Number(1));
                    break;
                case "click":
                    Console.WriteLine(host.Click(args[1]));
                    break;
                case "slider":
                    Console.WriteLine(host.Slider(args[1], Number(2)));
                    break;
                case "drag":
                    host.Drag(Number(1), Number(2), Number(3), Number(4));
                    break;
                case "shake":
                    host.Shake();
                    break;
                case "pause":
                    host.Pause();
                    break;
                case "resume":
                    host.Resume();
                    break;
                case "show":
                    Console.Write(host.Show());
                    break;
                default:
                    Console.WriteLine($"unknown command {args[0]}");
                    break;
            }
        }
    }
}
