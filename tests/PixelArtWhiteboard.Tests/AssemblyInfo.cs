using Xunit;

// The tests share one process, ports and WinForms state: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
