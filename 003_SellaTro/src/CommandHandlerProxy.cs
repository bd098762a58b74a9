/*
 * Sends proxy settings to the backup service as its internet settings. The values are fixed in the
 * constructor, so one instance sends the same settings each time Handle runs, and a failed service
 * call comes back as an ErrSetProxy error.
 */
using System;
using SOS.SDK.Contracts;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Requests;

namespace SellaTro
{
    class CommandHandlerProxy : CommandHandler
    {
        private bool m_enabled;
        private string m_address;
        private ushort m_port;
        private string m_user;
        private string m_password;
        public CommandHandlerProxy(
            bool enabled,
            string address,
            ushort port,
            string user,
            string password)
        {
            m_enabled = enabled;
            m_address = address;
            m_port = port;
            m_user = user;
            m_password = password;
        }
        public override Error Handle()
        {
            // The request is built outside the try, so only the service call is mapped to
            // ErrSetProxy; an exception while building it propagates to the caller.
            SetInternetSettingsRequest setProxyRequest = new SetInternetSettingsRequest
            {
                Identity = InfrascaleClient.GetIdentity(),
                InternetSettings = new InternetSettingsContract
                {
                    ProxyEnable = m_enabled,
                    Address = m_address,
                    Port = m_port,
                    User = m_user,
                    Password = m_password
                }
            };
            try
            {
                InfrascaleClient.Get().SetInternetSettings(setProxyRequest);
            }
            catch (Exception e)
            {
                // Only the exception message is kept as the error text.
                return new Error(ErrCode.ErrSetProxy, e.Message);
            }

            return Error.Ok();
        }
    }
}
