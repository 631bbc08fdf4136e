/*
 * Holds one DStore instance, created when the type is initialized and reached only through
 * Instance; no other members exist.
 */
using CYVATRA.Data;

namespace CYVATRA
{
    public sealed class DStore
    {
        private static DStore instance = new DStore();

        private DStore()
        {
        }

        public static DStore Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
