/*
 * Stand-in for the ZenleVo firmware loader program (load.exe), which this machine lacks. Given
 * -firmware it writes a line to stdout and one to stderr and exits 0; otherwise it exits 1.
 */
using System;

public static class Load
{
    public static int Main(string[] args)
    {
        if (Array.IndexOf(args, "-firmware") < 0)
        {
            Console.Error.WriteLine("usage: load -firmware");
            return 1;
        }
        Console.WriteLine("firmware loaded");
        Console.Error.WriteLine("no ZenleVo answered the stand-in");
        return 0;
    }
}
