/*
 * Defines an exception for missing storage; deriving from FileNotFoundException lets handlers that
 * catch that type or IOException also catch it.
 */
using System.IO;

namespace PortableStorage.Exceptions
{
    public class StorageNotFoundException : FileNotFoundException
    {
        public StorageNotFoundException() : base() { }

        public StorageNotFoundException(string message) : base(message) { }

        /// <summary>
        /// Keeps the underlying cause available through InnerException.
        /// </summary>
        public StorageNotFoundException(string message, System.Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
