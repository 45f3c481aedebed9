// The launcher: the phone's part, for running the app on the stand-in of the Android host.
// It starts the app, then reads one command a line (see README).
using System;
using System.Globalization;
using System.Linq;
using Xamarin;

static class Program
{
    static float? Num(string[] w, int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : null;

    static void Main()
    {
        Device.Launch(typeof(DungeonDroid.App).Assembly);
        Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (w[0])
                {
                    case "screen": Console.Write(Device.Screen(w.ElementAtOrDefault(1))); break;
                    case "tap": Device.Tap(w[1], Num(w, 2), Num(w, 3)); break;
                    case "longtap": Device.LongTap(w[1], Num(w, 2), Num(w, 3)); break;
                    case "doubletap": Device.DoubleTap(w[1], Num(w, 2), Num(w, 3)); break;
                    case "row": Device.TapRow(w[1], int.Parse(w[2])); break;
                    case "type": Device.Type(w[1], line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? ""); break;
                    case "menu": if (Device.ShowMenu().Count == 0) Console.WriteLine("(no menu)"); break;
                    case "choose": Device.Choose(line.Trim().Substring(6).Trim()); break;
                    case "answer": Device.Answer(line.Trim().Substring(6).Trim()); break;
                    case "back": Device.Back(); break;
                    case "wait": if (w.Length > 1) Device.Advance(long.Parse(w[1])); else Device.RunUntilIdle(); break;
                    default: throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException or OverflowException) { Console.WriteLine("? cannot read: " + line); }
            catch (Exception e) when (e is ArgumentException or InvalidOperationException or InvalidCastException) { Console.WriteLine("? " + e.Message); }
            Device.RunUntilIdle();
            Report();
        }
        Device.Stop();
        Report();
    }

    static void Report() { foreach (var n in Device.News()) Console.WriteLine(n); }
}
