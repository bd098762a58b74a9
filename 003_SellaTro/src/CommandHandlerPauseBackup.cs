/*
 * Asks the backup service, through the shared client and the stored identity, to pause the online
 * backup. Any exception from building or sending the request becomes an ErrPauseBackup error
 * carrying its message; otherwise Handle returns Ok.
 */
using SOS.SDK.Contracts;
using SOS.SDK.Contracts.DataContracts.Requests;
using System;

namespace SellaTro
{
    class CommandHandlerPauseBackup : CommandHandler
    {
        public CommandHandlerPauseBackup()
        {
        }

        public override Error Handle()
        {
            try
            {
                var pauseBackupRequest = new PauseOnlineBackupRequest { Identity = InfrascaleClient.GetIdentity() };

                InfrascaleClient.Get().PauseOnlineBackup(pauseBackupRequest);
            }
            catch (Exception e)
            {
                return new Error(ErrCode.ErrPauseBackup, e.Message);
            }
            return Error.Ok();
        }
    }
}
