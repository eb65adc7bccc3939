using Xunit;

// The USB tests set the stand-in's setting, an environment variable of the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
