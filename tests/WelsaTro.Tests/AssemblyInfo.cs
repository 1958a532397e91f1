using Xunit;

// Windows Forms and GDI+ under Mono are not safe to drive from several test threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
