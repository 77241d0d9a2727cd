using Xunit;

// The Tekla stand-in keeps one model and one work plane per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
