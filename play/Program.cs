// The console start: loads the level and plays it on commands read from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Stored before GameScene.Register and LoadLevel run, so anything they read through
        // Engine.prefsFile already sees the path given.
        if (args.Length > 0)
        {
            Engine.prefsFile = args[0];
        }
        GameScene.Register();
        Engine.LoadLevel(0);
        Engine.Frame();

        string line;
        // One command per line until standard input ends; the end of input stops the program the
        // same way quit does.
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, the command word and the rest, so a name with spaces
            // stays whole: "tap Big Pie" gives "tap" and "Big Pie".
            string[] words = line.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // Trimmed again, since the rest can keep separators that followed the command word.
            string arg = words.Length > 1 ? words[1].Trim() : "";
            // A command that throws only prints the exception, and the loop goes on with the next
            // line.
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return;
                    case "show":
                        Console.Write(Engine.Describe());
                        break;
                    case "tap":
                        Tap(arg);
                        break;
                    case "swipe":
                        Swipe(arg);
                        break;
                    case "wait":
                        float seconds;
                        // Only a non-negative number in invariant form passes, so "0.5" works
                        // under any locale while "-1" or "1,5" print the usage.
                        if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
                        {
                            Engine.Run(seconds);
                        }
                        else
                        {
                            Console.WriteLine("usage: wait SECONDS");
                        }
                        break;
                    default:
                        Console.WriteLine("commands: show, tap N|NAME, swipe left|right|up|down, wait SECONDS, quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("exception: " + e);
            }
        }
    }

    /// <summary>
    /// Resolves the argument to an active object and taps it. A whole number picks an entry of the
    /// last show's list, counting from 1. Any other text is a name, tried first with
    /// GameObject.Find and then among the listed objects.
    /// </summary>
    static void Tap(string arg)
    {
        GameObject target = null;
        int n;
        if (int.TryParse(arg, out n))
        {
            if (n < 1 || n > Engine.described.Count)
            {
                Console.WriteLine("no [" + arg + "] in the last show");
                return;
            }
            target = Engine.described[n - 1];
        }
        else if (arg == "")
        {
            Console.WriteLine("usage: tap N|NAME");
            return;
        }
        else
        {
            target = GameObject.Find(arg);
            if (target == null)
            {
                target = Engine.described.Find(g => g != null && g.name == arg);
            }
        }
        if (target == null || !target.activeInHierarchy)
        {
            Console.WriteLine("nothing to tap: " + arg);
            return;
        }
        Engine.Tap(target);
        Engine.Run(0.1f);
    }

    // A fast swipe of 300 pixels across the middle of the screen.
    static void Swipe(string dir)
    {
        Vector2 d;
        switch (dir)
        {
            case "left": d = new Vector2(-1, 0); break;
            case "right": d = new Vector2(1, 0); break;
            case "up": d = new Vector2(0, 1); break;
            case "down": d = new Vector2(0, -1); break;
            default:
                Console.WriteLine("usage: swipe left|right|up|down");
                return;
        }
        // On a 640 x 1136 screen, left runs from (470, 568) to (170, 568): 150 pixels each side of
        // the centre, over 0.1 seconds.
        Vector2 mid = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        Engine.Swipe(new Vector2(mid.x - d.x * 150, mid.y - d.y * 150), new Vector2(mid.x + d.x * 150, mid.y + d.y * 150), 0.1f);
        Engine.Run(0.1f);
    }
}
