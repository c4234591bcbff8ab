// The phone, as a console: launches the app, reads one command a line (back, open URL, offline,
// online, tap TEXT, or an empty line), moves the clock on by the real time that passed, and
// prints the screen after each.
using System;
using System.Diagnostics;
using System.Linq;
using Android.OS;
using Stubs;

Phone.Launch(typeof(EcoLimite.App).Assembly, !args.Contains("offline"));
var clock = Stopwatch.StartNew();
Show();
string line;
while (Phone.ExitCode == null && (line = Console.ReadLine()) != null)
{
    Handler.MoveOn(clock.ElapsedMilliseconds);
    clock.Restart();
    var command = line.Split(' ', 2);
    var text = command.Length > 1 ? command[1] : "";
    switch (command[0])
    {
        case "back":
            Phone.Activity.OnBackPressed();
            break;
        case "open":
            Phone.Open(text);
            break;
        case "offline":
        case "online":
            Phone.SetNetwork(command[0] == "online");
            break;
        case "tap":
            Phone.Tap(text);
            break;
    }
    Handler.MoveOn(0);
    Show();
}

static void Show() => Console.WriteLine(string.Join(Environment.NewLine, Phone.Screen()) + Environment.NewLine);
