// The tests drive the UI queue, the background agent and the Start screen's tiles as the phone
// host does.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Weather.Mobile.Tests")]
