using Xunit;

// Tests start the game on the stand-in engine, whose state is static: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
