using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then reads one line of input at a time and prints the screen after
/// each. It ends at the end of input, or when the game quits.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Application.quitting += () =>
        {
            Console.Out.Flush();
            Environment.Exit(0);
        };

        Session.Start();
        Console.Write(Session.ScreenText());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Session.Run(line);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.Error.WriteLine(e);
            }
            Console.Write(Session.ScreenText());
        }
        return 0;
    }
}
