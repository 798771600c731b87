/*
 * Hands out IDs from one static counter that starts at 1, returning the current value and then
 * incrementing it.
 */
namespace DALTEDOR.ApplicationLevel
{
    public static class GlobalIdGenerator
    {
        private static int _currentId = 1;

        public static int CurrentId => _currentId;

        public static int GetCurrentIdAndIncrement()
        {
            return _currentId++;
        }

        public static int GetCurrentIdAndIncrement(int preferredId)
        {
            // With the counter at 5, preferred 9 returns 9 and leaves 10; preferred 3 returns 5
            // and leaves 6.
            if (preferredId > _currentId)
            {
                _currentId = preferredId;
            }
            return _currentId++;
        }
    }
}
