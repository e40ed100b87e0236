using Xunit;

// Every new movie resets the static character id counter (SwfMovie.characterCounter), so tests that build movies
// must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
