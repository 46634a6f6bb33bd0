using Xunit;

// Windows Forms under mono crashes when tests run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
