using Xunit;

// The engine stand-in, the injector and the game's services keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
