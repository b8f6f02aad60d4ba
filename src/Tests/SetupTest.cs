namespace setup.Tests
{
    /// <summary>
    /// A pre-install test: executeTest checks the machine for one PreTestData and leaves the
    /// result in isPassed and Message.
    /// </summary>
    abstract class SetupTest
    {
        public bool isPassed;
        public string Message;

        public abstract void executeTest(PreTestData data);
    }
}
