// The start: the host's part on a stand-in device. It launches the app's MainLauncher activity, prints the
// screen, then acts on one command a line from standard input until quit or end of input.
using System;
using System.Reflection;
using Android.App;

try
{
    Console.WriteLine(Host.Launch(Assembly.Load("Vault")).TrimEnd());
    string line;
    while (Host.Top != null && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    {
        Console.WriteLine("> " + line);
        Console.WriteLine(Host.Run(line).TrimEnd());
    }
}
catch (Exception e)
{
    Console.WriteLine("crash: " + e);
    Environment.Exit(1);
}
Environment.Exit(0);
