// Stand-in for the phone's screen and speaker as far as the platform's own services show things
// (message boxes, toasts, SMS, calls, the browser, speech, tiles): they print one line each through
// this hook. The phone host (stubs/PhoneHost) points it at its output; tests can capture it.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PhoneHost")]

namespace Microsoft.Phone
{
    public static class PhoneOutput
    {
        /// <summary>Where the stand-ins print what the phone would show or do.</summary>
        public static Action<string> Write { get; set; } = Console.WriteLine;

        public static void Print(string kind, string text)
        {
            Write("[" + kind + "] " + text);
        }
    }
}
