/*
 * Names and the 10240-byte size for shared memory, events and mutex, where the Global\ prefix
 * selects the cross-session kernel namespace.
 */
using System;

namespace SellaTro
{
    internal static class Constants
    {
        public const int DataSharedMemorySize = 10 * 1024;
        public const String DataSharedMemoryName = @"Global\CbEventInfo";
        public const String BackupEventName = @"Global\CbEventData";
        public const String CommandEventName = @"CBCommandEvent";
        public const String SharedMemoryMutexName = @"Global\CbEventMutex";
    };
}
