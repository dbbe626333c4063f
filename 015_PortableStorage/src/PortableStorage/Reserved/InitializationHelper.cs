/*
 * Calls KZTZd1ZH9k2bqlPALQ.bGAqg0qYmoBrE8E0OF.GXpUUM3dWe once when the type is first used and
 * again for each new instance, and reports its static instance field through IsInstanceMissing and
 * GetInstance.
 */
namespace PortableStorage.Reserved
{
    internal class InitializationHelper
    {
        private static bool initialized;
        private static InitializationHelper instance;
        /// <summary>
        /// The body is empty, but calling it still makes the static constructor run first.
        /// </summary>
        internal static void Initialize()
        {
        }

        public InitializationHelper()
        {
            KZTZd1ZH9k2bqlPALQ.bGAqg0qYmoBrE8E0OF.GXpUUM3dWe();
        }

        static InitializationHelper()
        {
            KZTZd1ZH9k2bqlPALQ.bGAqg0qYmoBrE8E0OF.GXpUUM3dWe();
        }

        internal static bool IsInstanceMissing()
        {
            return instance == null;
        }

        internal static InitializationHelper GetInstance()
        {
            return instance;
        }
    }
}
