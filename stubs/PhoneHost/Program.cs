// Stand-in for the phone itself: starts the app (the assembly given, else the app's build output)
// and reads the user's commands, one a line, from standard input. See Phone for the commands.
using System;

namespace PhoneHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var phone = new Phone(Console.Out) { Echo = Console.IsInputRedirected };
            if (!phone.Start(args.Length > 0 ? args[0] : null))
                return 1;
            phone.Run(Console.In);
            return 0;
        }
    }
}
