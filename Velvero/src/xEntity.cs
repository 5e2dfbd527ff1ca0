/*
 * Gives each entity an identifier from a process-wide counter, plus a name, an enable flag and a
 * child collection. The counter is incremented under a static lock, so identifiers stay distinct
 * across threads.
 */
namespace Velvero
{
    //--------------------------------------------------
    // object model
    //--------------------------------------------------    
    public class xEntity : xObject
    {
        //--------------------------------------------------
        // public properties
        //--------------------------------------------------
        public const ulong MAX_ID  = 18446744073709551615;
        /// <summary>
        /// UniqueID pre-increments from 0, so the first value is 1, and 0 is not issued by the
        /// constructors until the counter wraps past MAX_ID.
        /// </summary>
        public const ulong NULL_ID = 0;
        public bool  Enable;
        public ulong ID;
        public string Name;
        public object Parent { get; protected set; }
        public xSafeDictionary<uint, xObject> Children { get; private set; }

        //--------------------------------------------------
        // protected properties
        //--------------------------------------------------
        private static ulong sUniqueID = 0;
        /// <summary>
        /// Shared with derived classes, which can lock on the same object that guards the counter.
        /// </summary>
        protected static object sLock = new object();

        //--------------------------------------------------
        // protective methods
        //--------------------------------------------------
        protected static ulong UniqueID
        {
            get
            {
                lock (sLock)
                {
                    return ++sUniqueID;
                }                
            }
        }

        //--------------------------------------------------
        // constructor
        //--------------------------------------------------
        public xEntity()
        {
            //
            // NOTE: unique index is based on 1
            //
            ID = UniqueID;              
            // Without an explicit name the entity takes its runtime type name, for example a
            // derived class's name rather than xEntity.
            Name = this.GetType().Name;
            Children = new xSafeDictionary<uint, xObject>();
        }

        public xEntity(string Name)
        {
            ID = UniqueID;              
            this.Name = Name;
            Children = new xSafeDictionary<uint, xObject>();
        }
    }
}
