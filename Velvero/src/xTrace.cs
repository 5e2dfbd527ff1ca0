/*
 * Records call entry and exit lines for scoped traces into a bounded static queue, indented by
 * per-thread nesting depth. The constructor logs '>' with the calling class and method and
 * registers the trace as active. Dispose logs '<' with the elapsed time and unregisters it, so a
 * using block brackets one call. Dispose must run on the creating thread, because the depth it
 * decrements is looked up by the current thread's id. The queue is drained to the console or to
 * trace.log, and a background thread started by the first trace polls the active set once a
 * second.
 */
namespace Velvero {

    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using System.IO;

    public class xTrace
        : IDisposable {
        /// <summary>
        /// Upper bound on queued lines; once the count goes past it, Enqueue drops the oldest line.
        /// </summary>
        private static int sMaxLogSize = 10000;
        /// <summary>
        /// Age, in xTime.Now units, beyond which the watcher thread treats an open trace as slow.
        /// </summary>
        private static double sSlowFuncDelayTime = 1;
        protected static Queue<string> sMessages = new Queue<string>();
        /// <summary>
        /// Holds open traces by ID with their start times; the constructor fills it and
        /// Dispose(true) empties it.
        /// </summary>
        protected static Dictionary<long, xActive> sActives = new Dictionary<long, xActive>();
        /// <summary>
        /// Holds the nesting depth of each thread that has created a trace, keyed by
        /// ManagedThreadId.
        /// </summary>
        private static Dictionary<int, xThread> sThreads = new Dictionary<int, xThread>();
        private static Thread sThread;
        /// <summary>
        /// Next trace ID, incremented under lock(sActives).
        /// </summary>
        private static int sID = 0;
        private int ID;
        private double CreateTime;

        private bool IsDispose = false;

        /// <summary>
        /// Lowering this does not trim the queue. Enqueue removes only one line per line added, so
        /// a queue already over the new limit keeps its size until it is cleared or dumped.
        /// </summary>
        public static int MaxLogSize {
            get {
                lock(sMessages) {
                    return sMaxLogSize;
                }
            }
            set {

                lock(sMessages) {
                    sMaxLogSize = value;
                }
            }
        }

        public static double SlowFuncDelayTime {
            get {
                lock(sMessages) {
                    return sSlowFuncDelayTime;
                }
            }
            set {
                lock(sMessages) {
                    sSlowFuncDelayTime = value;
                }
            }
        }

        /// <summary>
        /// Clear, DumpConsole and DumpFile swallow any exception and release the lock in finally.
        /// </summary>
        public static void Clear () {
            xLock.Lock( sMessages );
            try {
                sMessages.Clear();
            } catch(Exception e) {

            } finally {
                xLock.Unlock( sMessages );
            }
        }

        public static void DumpConsole () {

            xLock.Lock( sMessages );
            try {
                while(sMessages.Count > 0)
                    Console.WriteLine( sMessages.Dequeue() );

            } catch(Exception e) {

            } finally {
                xLock.Unlock( sMessages );
            }
        }

        /// <summary>
        /// Overwrites trace.log in the current directory with a UTC-stamped header, the title and
        /// every queued line, emptying the queue; nothing is written when the queue is empty. If
        /// writing fails part way, lines already dequeued are lost, because the exception is
        /// swallowed.
        /// </summary>
        public static void DumpFile ( string title ) {

            xLock.Lock( sMessages );
            try {
                int count = sMessages.Count;

                if(count > 0) {


                    using(var fileStream = new FileStream( "trace.log", FileMode.Create )) {
                        using(var fileWriter = new StreamWriter( fileStream, System.Text.Encoding.UTF8 )) {
                            fileWriter.WriteLine( "------------------------------------------------------------------" );
                            fileWriter.WriteLine( DateTime.UtcNow + "\r\n" + title );
                            fileWriter.WriteLine( "------------------------------------------------------------------" );

                            while(count > 0) {

                                fileWriter.WriteLine( sMessages.Dequeue() );

                                count = sMessages.Count;
                            }

                            fileWriter.Flush();
                            fileWriter.Close();
                        }
                        fileStream.Close();
                    }
                }

            } catch(Exception e) {

            } finally {
                xLock.Unlock( sMessages );
            }
        }

        public static void DumpDB ( string title ) {
        }

        /// <summary>
        /// Per-thread depth counter, changed only by AddLayer and SubLayer.
        /// </summary>
        public class xThread {
            public Thread Thread { get; set; }
            public int Layer { get; set; }
            public xThread ( Thread thread ) {
                this.Thread = thread;
                this.Layer = 0;
            }
        }

        /// <summary>
        /// Start time and ID of one open trace, read by the watcher thread.
        /// </summary>
        public class xActive {
            public double CreateTime { get; set; }
            public int ID { get; set; }
            public xActive ( double create_time, int id ) {
                this.CreateTime = create_time;
                this.ID = id;
            }
        }

        public xTrace () {

            // Any failure in the constructor is swallowed so it does not reach the traced code. A
            // failure part way can leave the depth raised or the entry unlogged.
            try {

                // The check runs under lock(sThreads) and sThread is never cleared, so at most one
                // watcher thread starts. It is a background thread, so it does not keep the
                // process alive.
                lock(sThreads) {
                    if(sThread == null) {
                        sThread = new Thread( this.ThreadCheckTime ) { IsBackground = true };
                        sThread.Start();
                    }
                }

                int thread_id = Thread.CurrentThread.ManagedThreadId;

                xLock.Lock( sThreads );
                try {
                    if(!sThreads.ContainsKey( thread_id ))
                        sThreads[ thread_id ] = new xThread( Thread.CurrentThread );
                } catch(Exception e) {

                }
                xLock.Unlock( sThreads );

                string layer = "";
                // AddLayer returns the depth before incrementing, so an outermost trace gets no
                // tabs.
                int count = AddLayer( thread_id );
                for(int i = 0; i < count; ++i) {
                    layer += "\t";
                }

                lock(sActives) {
                    this.ID = sID++;
                }

                // Frame 0 is this constructor, so frame 1 is the method that created the trace.
                var stackFrames = new StackTrace( true ).GetFrames();

                // Line layout is a ten-digit ID, the GMT time, a five-digit thread id, the tabs,
                // '>' and Class::Method; an ID of 7 prints as 0000000007.
                string enqueue_string =
                    this.ID.ToString( "d10" ) + ":" +
                    xTime.GmtNowToString() + ":" +
                    thread_id.ToString( "d05" ) + layer + ">" +
                    stackFrames[ 1 ].GetMethod().ReflectedType.Name + "::" + stackFrames[ 1 ].GetMethod().Name;

                this.CreateTime = xTime.Now();

                Enqueue( enqueue_string );

                xLock.Lock( sActives );
                try {
                    sActives[ this.ID ] = new xActive( this.CreateTime, this.ID );
                } catch(Exception e) {

                }
                xLock.Unlock( sActives );

            } catch(Exception e) {

            }
        }

        ~xTrace () {

            // The finalizer path logs nothing and leaves the depth and the active entry in place;
            // only an explicit Dispose undoes the constructor's work.
            this.Dispose( false );
        }

        public void Dispose () {

            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose ( bool maniged ) {

            if(this.IsDispose)
                return;

            try {

                if(maniged) {

                    int thread_id = Thread.CurrentThread.ManagedThreadId;

                    double now = xTime.Now();

                    string layer = "";
                    // SubLayer returns the depth after decrementing, so exit lines line up with
                    // their entry lines. Example: outer enters 0→1 with no tab, inner enters 1→2
                    // with one tab, inner exits 2→1 with one tab, and outer exits 1→0 with none.
                    int count = SubLayer( thread_id );
                    for(int i = 0; i < count; ++i) {
                        layer += "\t";
                    }

                    // Frames 0 and 1 are the two Dispose overloads, so frame 2 is the method that
                    // disposed the trace.
                    var stackFrames = new StackTrace( true ).GetFrames();

                    Enqueue(
                        this.ID.ToString( "d10" ) + ":" +
                        xTime.GmtNowToString() + ":" +
                        thread_id.ToString( "d05" ) + layer + "<" +
                        stackFrames[ 2 ].GetMethod().ReflectedType.Name + "::" + stackFrames[ 2 ].GetMethod().Name + "=>" +
                        (now - this.CreateTime) );

                    xLock.Lock( sActives );
                    try {
                        sActives.Remove( this.ID );
                    } catch(Exception e) {

                    }
                    xLock.Unlock( sActives );
                }
            } catch(Exception e) {

            }

            // Set even when logging failed, so repeated Dispose calls log at most once.
            this.IsDispose = true;
        }

        public static void Enqueue( string message ) {

            xLock.Lock( sMessages );
            try {
                sMessages.Enqueue( message );
                if(sMessages.Count > sMaxLogSize)
                    sMessages.Dequeue();
            } catch(Exception e) {

            } finally {
                xLock.Unlock( sMessages );
            }
        }

        /// <summary>
        /// An unregistered thread id throws KeyNotFoundException, which is caught and gives depth
        /// 0.
        /// </summary>
        public int AddLayer( int thread_id ) {

            int layer = 0;

            xLock.Lock( sThreads );
            try {
                xThread thread = sThreads[ thread_id ];
                layer = thread.Layer;
                thread.Layer = layer + 1;
            } catch(Exception e) {
                layer = 0;
            }
            xLock.Unlock( sThreads );

            return layer;
        }

        public int SubLayer( int thread_id ) {

            int layer = 0;

            xLock.Lock( sThreads );
            try {
                xThread thread = sThreads[ thread_id ];
                layer = thread.Layer - 1;
                thread.Layer = layer;
            } catch(Exception e) {
                layer = 0;
            }
            xLock.Unlock( sThreads );

            return layer;
        }

        /// <summary>
        /// Runs for the life of the process, waking once a second.
        /// </summary>
        public void ThreadCheckTime () {

            while(true) {

                Thread.Sleep( 1000 );

                double now = xTime.Now();
                bool process = false;

                xLock.Lock( sActives );
                try {
                    int count = 0;

                    // Looks at no more than ten entries, in dictionary order, and stops at the
                    // first one open longer than SlowFuncDelayTime.
                    foreach(var item in sActives.Values) {
                        if(now - item.CreateTime > sSlowFuncDelayTime) {
                            process = true;
                            break;
                        }

                        ++count;
                        if(count >= 10) {
                            break;
                        }
                    }

                } catch(Exception e) {

                }
                xLock.Unlock( sActives );

                xLock.Lock( sThreads );
                try {
                    int remove_id = 0;
                    // Only entries with a null value qualify, and just the last one found is
                    // removed per pass. A key of 0 would never be removed because of the > 0 test.
                    foreach(var item in sThreads) {
                        if(item.Value == null)
                            remove_id = item.Key;
                    }

                    if(remove_id > 0)
                        sThreads.Remove( remove_id );

                } catch(Exception e) {

                }
                xLock.Unlock( sThreads );
            }
        }
    }
}
