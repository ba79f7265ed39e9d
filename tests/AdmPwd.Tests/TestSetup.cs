using Xunit;

// The service's settings, key store and the signed-in caller (ADMPWD_CALLER) are process-wide, and
// the tests share one directory: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
