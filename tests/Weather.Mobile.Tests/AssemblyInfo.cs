// Tests share process-wide state (IsolatedStorageSettings, the isolated store, the default proxy).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
