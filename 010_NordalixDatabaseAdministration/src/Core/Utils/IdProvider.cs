namespace Nordalix.Database.Administration.Core.Utils
{
    using System.Threading;

    /// <summary>
    /// Hands out temporary ids for new items: -1, -2, ... They are unique within the process, and
    /// the batch replaces them with the ids the server gives.
    /// </summary>
    public static class IdProvider
    {
        private static int _lastId;

        public static int GetNextId()
        {
            return Interlocked.Decrement(ref _lastId);
        }
    }
}
