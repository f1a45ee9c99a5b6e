using Xunit;

// The tests share WinForms, the unpacked resources and the settings of one process: run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
