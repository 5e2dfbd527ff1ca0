using System.Collections.Generic;

namespace Dorvaria.Japan
{
    /// <summary>
    /// The game's cached event data: Events holds the events (null until set) and IsLoadData the
    /// load flag. sslReloadScene clears Events when set, sets IsLoadData to false, then loads
    /// scene 0.
    /// </summary>
    public static class DB_Event
    {
        public static List<object> Events;
        public static bool IsLoadData;
    }
}
