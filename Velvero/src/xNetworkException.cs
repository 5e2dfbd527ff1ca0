/*
 * Pairs a network connection with the bit stream it carries, and declares the exceptions the
 * network code throws. Every exception constructor builds its message by putting the string
 * returned by xDebug.CallFunctionPos(2, false) and a "|" in front of the caller's text, then
 * passes it and any inner exception to the base class. The network exceptions all derive from
 * xNetworkException, so one catch of that type covers them. xWebResultException stands apart and
 * derives straight from Exception.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using System.Timers;
using Velvero;

namespace Velvero {
    //-------------------------------------------------------------------------
    //  network 

    public class xNetPacket : xPacket {
        /// <summary>
        /// Both fields are public and are set by the constructor from its two arguments unchanged,
        /// so a handler reading the packet gets the connection it came from alongside its stream.
        /// </summary>
        public xNetworkConnection Connection;
        public xBitStream Stream;
        public xNetPacket (xNetworkConnection Connection, xBitStream Stream) {
            this.Connection = Connection;
            this.Stream = Stream;
        }
    }

    //-------------------------------------------------------------------------
    //  exception

    public class xNetworkException : Exception {
        /// <summary>
        /// The position string is prepended here, so a message passed as "timeout" reaches
        /// Exception.Message as the CallFunctionPos result, a "|" and then "timeout". The
        /// parameterless form carries only the position string.
        /// </summary>
        public xNetworkException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xNetworkException (string Message) : base (xDebug.CallFunctionPos (2,false)+"|"+ Message) { }
        public xNetworkException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }
    /// <summary>
    /// Each subclass constructor prefixes a position string and then calls the matching
    /// xNetworkException constructor, which prefixes another one. A subclass message therefore
    /// reads as two position strings, each followed by "|", with the one added by xNetworkException
    /// first, and then the caller's text. The parameterless form chains to the string constructor,
    /// so it also gets two position strings.
    /// </summary>
    public class xNetworkTimeOutException : xNetworkException {
        public xNetworkTimeOutException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xNetworkTimeOutException (string Message) : base (xDebug.CallFunctionPos (2,false) + "|" + Message) { }
        public xNetworkTimeOutException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }
    /// <summary>
    /// Derives from Exception rather than xNetworkException, so its message gets a single prefix
    /// and a catch clause for xNetworkException does not catch it.
    /// </summary>
    public class xWebResultException : Exception {
        public xWebResultException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xWebResultException (string Message) : base (xDebug.CallFunctionPos (2,false) + "|" + Message) { }
        public xWebResultException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }
    public class xNetworkConnectException : xNetworkException {
        public xNetworkConnectException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xNetworkConnectException (string Message) : base (xDebug.CallFunctionPos (2,false) + "|" + Message) { }
        public xNetworkConnectException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }
    public class xNetworkOverPacketException : xNetworkException {
        public xNetworkOverPacketException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xNetworkOverPacketException (string Message) : base (xDebug.CallFunctionPos (2,false) + "|" + Message) { }
        public xNetworkOverPacketException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }
    public class xNetworkCloseException : xNetworkException {
        public xNetworkCloseException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xNetworkCloseException (string Message) : base (xDebug.CallFunctionPos (2,false) + "|" + Message) { }
        public xNetworkCloseException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }
    public class xNetworkUnknownOrderException : xNetworkException {
        public xNetworkUnknownOrderException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xNetworkUnknownOrderException (string Message) : base (xDebug.CallFunctionPos (2,false) + "|" + Message) { }
        public xNetworkUnknownOrderException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }
    public class xNetworkResultException : xNetworkException {
        public xNetworkResultException() : base (xDebug.CallFunctionPos(2, false)) { }
        public xNetworkResultException (string Message) : base (xDebug.CallFunctionPos (2,false) + "|" + Message) { }
        public xNetworkResultException (string Message, Exception InnerException) : base (xDebug.CallFunctionPos (2,false) + "|" + Message, InnerException) { }
    }

    //-------------------------------------------------------------------------
}
