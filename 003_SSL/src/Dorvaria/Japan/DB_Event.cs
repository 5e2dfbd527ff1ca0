using System.Collections.Generic;

namespace Dorvaria.Japan
{
    /// <summary>
    /// The game's cached event data. Events stays null until loaded; IsLoadData false makes the
    /// loader in scene 0 load the events again.
    /// </summary>
    public static class DB_Event
    {
        public static List<object> Events;
        public static bool IsLoadData;
    }
}
