using System.Collections.Generic;

namespace setup
{
    /// <summary>
    /// One pre-install test of the directives, and its result.
    /// </summary>
    public class PreTestData
    {
        public string TestName { get; set; }
        public string DisplayName { get; set; }
        public string testValue { get; set; }
        public string testValueDisplay { get; set; }
        public bool ShowExpected { get; set; }
        public bool Show { get; set; }
        public bool isCritical { get; set; }
        public bool isPassed { get; set; }
        public bool isTested { get; set; }
        public string passMessage { get; set; }
        public string failMessage { get; set; }
        public string errorHtmlPage { get; set; }
    }

    /// <summary>
    /// The pre-install tests in the order of the directives.
    /// </summary>
    class PreTestList
    {
        public List<PreTestData> PreTestData = new List<PreTestData>();

        public void setTestStatus(string name, bool passed)
        {
            PreTestData.Find(data => data.TestName == name).isPassed = passed;
        }

        public bool getTestStatus(string name)
        {
            return PreTestData.Find(data => data.TestName == name).isPassed;
        }
    }

    /// <summary>
    /// The tests that run the pre-install tests, under the names the directives use.
    /// </summary>
    class PreTestRegistry : Dictionary<string, Tests.SetupTest>
    {
        public Tests.SetupTest getTest(string name)
        {
            return this[name];
        }
    }
}
