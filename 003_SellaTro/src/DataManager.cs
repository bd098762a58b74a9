using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace SellaTro
{
    /// <summary>
    /// Owns one named memory-mapped region, plus an optional named event and mutex, for passing
    /// strings to another process.
    /// </summary>
    public class DataManager
    {
        private string                   _sharedMemoryName;   // name of shared memory
        private string                   _eventName;          // name of event
        private string                   _mutexName;          // name of mutex
        private long                     _sharedMemorySize;   // size of shared memory
        private long                     _sharedMemoryOffset; // offset of shared memory
        
        private MemoryMappedFile         _dataSharedMemory;   // data shared memory
        private MemoryMappedViewStream   _dataViewStream;     // data view stream
        private EventWaitHandle          _eventHandle;        // event handle
        private Mutex                    _mutex;              // mutex

        // Constructor
        public DataManager(string sharedMemoryName, long sharedMemorySize, long sharedMemoryOffset = 0)
        {
            _sharedMemoryName = sharedMemoryName;
            _sharedMemoryOffset = sharedMemoryOffset;
            _sharedMemorySize = sharedMemorySize;
        }

        /// <summary>
        /// Repeated calls do not recreate anything already created. An empty event or mutex name
        /// leaves that object out, and writes then go unsynchronised or unsignalled.
        /// </summary>
        public void Init(string eventName, string mutexName)
        {
            // Create shared memory for data transfer
            if(_dataSharedMemory == null)
            {
                _dataSharedMemory = MemoryMappedFile.CreateOrOpen(_sharedMemoryName, _sharedMemorySize);
                // The view starts at the configured offset, so stream position 0 means that offset
                // inside the mapped region.
                _dataViewStream = _dataSharedMemory.CreateViewStream(_sharedMemoryOffset, _sharedMemorySize);
            }

            // Create event handle for cross process synchronization
            if(_eventHandle == null && eventName.Length > 0)
            {
                _eventName = eventName;
                _eventHandle = new EventWaitHandle(false, EventResetMode.AutoReset, _eventName);
            }

            // Create mutex for cross process synchronization
            if(_mutex == null && mutexName.Length > 0)
            {
                _mutexName = mutexName;
                _mutex = new Mutex(false, _mutexName);
            }
        }

        /// <summary>
        /// The mutex is not disposed here, and the fields are not reset, so Init does not recreate
        /// what has been disposed.
        /// </summary>
        public void Uninitialize()
        {
            if (_dataViewStream != null)
            {
                _dataViewStream.Flush();
                _dataViewStream.Dispose();
            }

            if (_eventHandle != null)
            {
                _eventHandle.Close();
                _eventHandle.Dispose();
            }

            // Close shared memory
            if (_dataSharedMemory != null)
            {
                _dataSharedMemory.Dispose();
            }
        }

        /// <summary>
        /// Any failure, including a string larger than the view, tears down the whole DataManager.
        /// Every later write then fails and repeats the teardown.
        /// </summary>
        public void WriteDataToSharedMemory(string data, long position)
        {
            try
            {
                if (data == null)
                    return;

                if (_dataViewStream != null)
                {

                    BinaryWriter writer = new BinaryWriter(_dataViewStream);

                    // lock mutex
                    if(_mutex != null)
                        _mutex.WaitOne();

                    try
                    {
                        writer.BaseStream.Position = position;
                        // Each event is two 4-byte integers followed by a length-prefixed string,
                        // so the data begins at byte 8.
                        writer.Write(1);
                        writer.Write(0);
                        writer.Write(data);

                        // set event
                        if (_eventHandle != null)
                            _eventHandle.Set();
                    }
                    finally
                    {
                        // unlock mutex, also when the write failed
                        if (_mutex != null)
                            _mutex.ReleaseMutex();
                    }
                }
            }
            catch
            {
                Uninitialize();
            }

        }

        /// <summary>
        /// Waits for the next event and returns the string it carries.
        /// </summary>
        public void ReadDataFromSharedMemory(out string data)
        {
            data = "";
            if (_dataViewStream != null)
            {
                BinaryReader reader = new BinaryReader(_dataViewStream);


                while (true)
                {
                    // wait for event
                    if (_eventHandle != null)
                        _eventHandle.WaitOne();

                    // lock mutex
                    if (_mutex != null)
                        _mutex.WaitOne();

                    // The writer puts two 4-byte integers before the string, so it begins at byte 8.
                    reader.BaseStream.Position = 8;
                    data = reader.ReadString();

                    // unlock mutex
                    if (_mutex != null)
                        _mutex.ReleaseMutex();
                    return;
                }
            }
        }
    }
}
