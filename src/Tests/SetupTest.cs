namespace setup.Tests
{
    /// <summary>
    /// A pre-install test: executeTest checks the machine for one PreTestData and leaves the
    /// result in isPassed.
    /// </summary>
    abstract class SetupTest
    {
        public bool isPassed;

        public abstract void executeTest(PreTestData data);
    }
}
