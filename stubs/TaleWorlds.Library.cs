// Stand-in for the game's TaleWorlds.Library: notifications are kept for the host to show.
using System.Collections.Generic;

namespace TaleWorlds.Library
{
    public static class InformationManager
    {
        public static List<string> Notifications { get; } = new List<string>();

        public static void AddSystemNotification(string message)
        {
            Notifications.Add(message);
        }
    }
}
