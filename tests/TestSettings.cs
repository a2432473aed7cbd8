using Xunit;

// The tests create forms and use the printer and reader stand-ins; they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
