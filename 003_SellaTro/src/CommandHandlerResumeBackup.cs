/*
 * Asks the backup service, through the shared client and the stored identity, to resume the online
 * backup. Any exception from building or sending the request becomes an ErrResumeBackup error
 * carrying its message; otherwise Handle returns Ok.
 */
using SOS.SDK.Contracts;
using SOS.SDK.Contracts.DataContracts.Requests;
using System;

namespace SellaTro
{
    class CommandHandlerResumeBackup : CommandHandler
    {
        public CommandHandlerResumeBackup()
        {
        }

        public override Error Handle()
        {
            try
            {
                var resumeBackupRequest = new ResumeOnlineBackupRequest { Identity = InfrascaleClient.GetIdentity() };

                InfrascaleClient.Get().ResumeOnlineBackup(resumeBackupRequest);
            }
            catch (Exception e)
            {
                return new Error(ErrCode.ErrResumeBackup, e.Message);
            }
            return Error.Ok();
        }
    }
}
