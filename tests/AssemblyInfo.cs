using Xunit;

// The Unity stand-in is one engine per process: tests that step its frames must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
