/*
 * Asks the backup service, through the shared client and the stored identity, to cancel the online
 * backup. Any exception from building or sending the request becomes an ErrCancelBackup error
 * carrying its message; otherwise Handle returns Ok.
 */
using SOS.SDK.Contracts;
using SOS.SDK.Contracts.DataContracts.Requests;
using System;

namespace SellaTro
{
    class CommandHandlerCancelBackup : CommandHandler
    {
        public CommandHandlerCancelBackup()
        {
        }

        public override Error Handle()
        {
            try
            {
                var cancelBackupRequest = new CancelOnlineBackupRequest { Identity = InfrascaleClient.GetIdentity() };

                InfrascaleClient.Get().CancelOnlineBackup(cancelBackupRequest);
            }
            catch (Exception e)
            {
                return new Error(ErrCode.ErrCancelBackup, e.Message);
            }
            return Error.Ok();
        }
    }
}
