namespace setup.Tests
{
    /// <summary>
    /// INCOMPATIBLE_VERSION_CHECK: fails when an earlier version is installed, that is when its
    /// uninstaller, the file named by the test's value, exists.
    /// </summary>
    class IncompatibleVersion : SetupTest
    {
        public override void executeTest(PreTestData data)
        {
            isPassed = !System.IO.File.Exists(data.testValue);
        }
    }
}
