using Xunit;

// The engine stand-in's frame loop and the server stand-ins are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
