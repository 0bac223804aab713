using Xunit;

// Several jobs read and write files relative to the working folder, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
