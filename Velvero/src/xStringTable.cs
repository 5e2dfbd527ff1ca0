using System.Collections.Generic;

namespace Velvero {
    
    /// <summary>
    /// StringTable application
    /// </summary>
    public class xXorHashTable : Dictionary<string, xXorObject> {
    }

    /// <summary>
    /// StringTable application
    /// </summary>
    public class xStringTable : Dictionary<string, string> {
    }

    /// <summary>
    /// StringTable application
    /// </summary>
    public class xXorStringTable : Dictionary<string, xXorString> {
    }
}
