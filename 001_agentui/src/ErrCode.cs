/// <summary>
/// Named result codes, with zero meaning success and failures negative.
/// </summary>
public enum ErrCode
{
    ErrOk = 0,
    ErrWriteFile = -2147483603,
    ErrConnectionError = -2147483636,
};
