// The stand-in engine (scene objects, time, Resources) is one per process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
