using Xunit;

// The program keeps its session (current user, connection, registry root) in statics and its
// windows on one thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
