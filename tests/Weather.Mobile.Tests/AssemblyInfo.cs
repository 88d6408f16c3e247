// Tests share process-wide state (IsolatedStorageSettings, the isolated store, the default proxy).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Weather.Mobile.Tests
{
    static class TestRun
    {
        /// <summary>The isolated store lives beside the tests' build, not in the user's store that
        /// every other test run on the machine shares.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void KeepTheStoreApart()
        {
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.AppContext.BaseDirectory, "phone"));
        }
    }
}
