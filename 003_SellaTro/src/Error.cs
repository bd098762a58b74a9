/*
 * Result of a command: an error code plus an optional message, where ErrCode.ErrOk means success.
 * IsOk and IsErr test only the code, so a message never changes the outcome.
 */
namespace SellaTro
{
    class Error
    {
        private ErrCode m_errCode;
        private string m_errMsg;
        /// <summary>
        /// Leaves the message null.
        /// </summary>
        public Error(ErrCode errCode)
        {
            m_errCode = errCode;
        }

        public Error(ErrCode errCode, string errMsg)
        {
            m_errCode = errCode;
            m_errMsg = errMsg;
        }
        public static Error Ok()
        {
            return new Error(ErrCode.ErrOk);
        }

        public bool IsOk()
        {
            return m_errCode == ErrCode.ErrOk;
        }

        public bool IsErr()
        {
            return m_errCode != ErrCode.ErrOk;
        }
        public ErrCode GetErrCode()
        {
            return m_errCode;
        }

        public int GetErrCodeIntValue()
        {
            return (int)m_errCode;
        }

        public string GetErrMsg()
        {
            return m_errMsg;
        }
    }
}
