/*
 * Signs in with the login and password given at construction and stores the identity returned by
 * SignIn on the shared InfrascaleClient. Other handlers read that identity back through
 * GetIdentity for their requests, and Main runs this handler before any command handler. A failure
 * in either call is returned as ErrSignIn with the exception message instead of being thrown.
 */
using SOS.SDK.Contracts.DataContracts.Requests;
using System;

namespace SellaTro
{
    internal class CommandHandlerLogin : CommandHandler
    {
        private string m_login;
        private string m_password;

        public CommandHandlerLogin(string login, string password)
        {
            m_login = login;
            m_password = password;
        }

        public override Error Handle()
        {
            var signInRequest = new SignInRequest
            {
                Credentials = new SOS.SDK.Contracts.DataContracts.CredentialsContract
                {
                    Login = m_login,
                    Password = m_password,
                }
            };
            try
            {
                var response = InfrascaleClient.Get().SignIn(signInRequest);
                InfrascaleClient.SetIdentity(response.Identity);
            }
            catch (Exception ex)
            {
                return new Error(ErrCode.ErrSignIn, ex.Message);
            }

            return Error.Ok();
        }
    }
}
