using Xunit;

// The Femap stand-in holds one session for the whole process, as the real host does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
