/*
 * Holds one process-wide SDK client, created lazily on the first Get over a local named pipe, and
 * the identity that every request uses. SetIdentity must run before handlers build requests, or
 * those requests carry a null identity.
 */
using SOS.SDK;
using SOS.SDK.Contracts;
using SOS.SDK.Contracts.DataContracts;

namespace SellaTro
{
    class InfrascaleClient
    {
        private static IInfrascaleClient m_client;

        private static IdentityContract m_identity;

        public static IInfrascaleClient Get()
        {
            if (m_client == null)
            {
                m_client = new SOS.SDK.InfrascaleClient("net.pipe://localhost/SAgentOnlineBackupService/sdk", true);
            }
            return m_client;
        }
        public static void SetIdentity(IdentityContract identity)
        {
            m_identity = identity;
        }
        public static IdentityContract GetIdentity()
        {
            return m_identity;
        }
    }
}
