using System.Collections;
using System.Net.NetworkInformation;

namespace setup.Tests
{
    /// <summary>
    /// Fails when the port stored under the setting named by the test's value has TCP
    /// connections.
    /// </summary>
    class HttpPort : SetupTest
    {
        /// <summary>
        /// Returns the current TCP connections keyed by their local port.
        /// </summary>
        public Hashtable GetTcpConnections()
        {
            Hashtable connections = new Hashtable();
            foreach (TcpConnectionInformation connection in IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections())
            {
                connections[connection.LocalEndPoint.Port] = connection;
            }
            return connections;
        }

        public override void executeTest(PreTestData data)
        {
            string port = Configuration.InstallerConfiguration.Get(data.testValue);
            isPassed = !GetTcpConnections().ContainsKey(int.Parse(port));
        }
    }
}
