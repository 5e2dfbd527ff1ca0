/*
 * Sends HTTP requests through WebClient and returns the reply body as a string, in three styles:
 * Request blocks and returns it, RequestAsync hands it to an xHTTPRecv callback, and RequestYield
 * is a Unity coroutine that yields each frame until the reply lands. Each style has a string
 * overload, which sends the body as given, and a NameValueCollection overload, where GET
 * parameters are form-encoded by ToHttpParams and other methods post the collection with
 * UploadValues. The async paths meet in the ResponseAsync overloads, which store the reply in
 * RecvString and then invoke EventRecv. URLDivide and RemoveHtmlTag are standalone string helpers.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using Velvero;

using UnityEngine;

using Debug = UnityEngine.Debug;

namespace Velvero
{
    /// <summary>
    /// Http Request
    /// </summary>
    public class xHttpRequest : xEntity
    {
        /// <summary>
        /// Last reply body written by ResponseAsync. RequestYield sets it to null first and polls
        /// until it turns non-null; a failed or cancelled request leaves an empty string, so the
        /// wait also ends on failure.
        /// </summary>
        public string RecvString;
        /// <summary>
        /// Callback for the reply. Each RequestAsync or RequestYield call overwrites it, so when
        /// two requests overlap on one instance, both replies go to the callback set last.
        /// </summary>
        protected event xHTTPRecv EventRecv;
        //-----------------------------------------------------------------------------
        // Error
        //-----------------------------------------------------------------------------
        private static void Error(params string[] Message)
        {
            // Logs through Unity's error log, prefixed with the GMT time and the caller's position
            // from xDebug.CallFunctionPos.
            Debug.LogError(string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), xDebug.CallFunctionPos(2, false), xObject.ValueToString(Message)));
        }
        //-----------------------------------------------------------------------------
        // URLDivide
        //-----------------------------------------------------------------------------
        public static bool URLDivide(string Address, out string Host, out ushort Port, out string Uri)
        {
            // The outs are set before any early return, so a false result leaves Host and Uri
            // empty and Port 0.
            Host = "";
            Port = 0;
            Uri = "";

            string[] arr;
            int index = 2;
            // The address must contain a slash after its first character; one with no slash, or
            // one starting with '/', is rejected.
            if (Address.IndexOf('/') <= 0) return false;

            arr = Address.Split('/');
            if (arr.Length <= index) return false;

            // A host with a port, such as "host:8080", gives Host "host" and Port 8080. A port
            // that is not a number from 0 to 65535 makes UInt16.Parse throw instead of returning
            // false.
            if( arr[index].IndexOf(':') > 0 )
            {
                string[] subarr = arr[index].Split(':');
                Host = subarr[0];
                Port = UInt16.Parse(subarr[1]);
            }
            else
            {
                // With no port in the address, 80 is assumed whatever the scheme.
                Host = arr[index];
                Port = 80;
            }

            StringBuilder SB = new StringBuilder();

            // The segments after the host are rejoined, each with a leading '/', so "a" and "b"
            // give Uri "/a/b". An address ending at the host gives an empty Uri, and one ending in
            // a slash gives "/".
            index++;
            for (; index < arr.Length; index++)
            {
                SB.Append('/');
                SB.Append(arr[index]);
            }
            Uri = SB.ToString();            
            return true;
        }
        //-----------------------------------------------------------------------------
        // RemoveHtmlTag
        //-----------------------------------------------------------------------------
        public static string RemoveHtmlTag(string HTMLDoc)
        {
            // The output can never be longer than the input, so one array of that length suffices,
            // and the result takes its first arrayIndex characters.
            char[] array = new char[HTMLDoc.Length];
            int arrayIndex = 0;
            bool Inside = false;

            for (int i = 0; i < HTMLDoc.Length; i++)
            {
                char Let = HTMLDoc[i];
                // Everything from '<' through the next '>' is dropped, brackets included:
                // "<b>Hi</b> there" gives "Hi there". A '>' outside a tag is dropped too, an
                // unclosed '<' drops the rest of the text, and no nesting is tracked.
                if (Let == '<')
                {
                    Inside = true;
                    continue;
                }
                if (Let == '>')
                {
                    Inside = false;
                    continue;
                }
                if (!Inside)
                {
                    array[arrayIndex] = Let;
                    arrayIndex++;
                }
            }

            return new string(array, 0, arrayIndex);
        }
        //-----------------------------------------------------------------------------
        // ToHttpParams
        //-----------------------------------------------------------------------------
        public static String ToHttpParams(NameValueCollection Params)
        {
            int i = 0;
            StringBuilder str = new StringBuilder();
            // Iterating a NameValueCollection yields its keys. Params[key] joins several values of
            // one key with commas, so they go out as a single escaped value.
            foreach (string key in Params)
            {
                if (i > 0) str.Append('&');
                // EscapeDataString percent-encodes reserved characters and writes a space as %20,
                // which is turned into '+' as in form encoding. Key "a b" and value "x&y" give
                // "a+b=x%26y"; an empty collection gives an empty string.
                str.Append(Uri.EscapeDataString(key).Replace("%20", "+"));
                str.Append('=');
                str.Append(Uri.EscapeDataString(Params[key]).Replace("%20", "+"));
                i++;
            }
            return str.ToString();
        }
        //-----------------------------------------------------------------------------
        // Request
        //-----------------------------------------------------------------------------
        public string Request(string Address, string Method, string Params)
        {
            try
            {
                // A new WebClient is made for each call and disposed on return. The UTF-8 setting
                // governs how request strings are encoded and how replies are decoded.
                using (var client = new WebClient())
                {
                    client.Encoding = UTF8Encoding.UTF8;
                    // WebClient sends no body with GET, so the params go in the query.
                    return Method == "GET" ? client.DownloadString(Address + "?" + Params) : client.UploadString(Address, Method, Params);
                }
            }
            catch (WebException e)
            {
                // An HTTP 404 reply is swallowed and the method falls through to return null. Any
                // other status, or a failure with no HTTP response such as a name lookup or
                // connection error, is rethrown to the caller.
                if( e.Response is HttpWebResponse)
                {
                    var response = (HttpWebResponse)e.Response;
                    // using HttpResponse properties do deal with the 404 statuscode appropriateley.
                    HttpStatusCode status = response.StatusCode;

                    if (status != HttpStatusCode.NotFound)
                    {
                        throw e;
                    }
                }
                else
                {
                    throw e;
                }
            }
            // Reached only after a swallowed 404, so null here means not found.
            return null;
        }
        //-----------------------------------------------------------------------------
        // Request
        //-----------------------------------------------------------------------------
        public string Request(string Address, string Method, NameValueCollection Params)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = UTF8Encoding.UTF8;
                    // For methods other than GET, UploadValues sends the collection as a form body
                    // and returns raw bytes, which are decoded here as UTF-8. GET puts the same
                    // pairs, encoded by ToHttpParams, in the query string.
                    return Method == "GET" ? client.DownloadString(Address + "?" + ToHttpParams(Params)) : UTF8Encoding.UTF8.GetString(client.UploadValues(Address, Method, Params));
                }
            }
            catch (WebException e)
            {
                if (e.Response is HttpWebResponse)
                {
                    var response = (HttpWebResponse)e.Response;
                    // using HttpResponse properties do deal with the 404 statuscode appropriateley.
                    HttpStatusCode status = response.StatusCode;

                    if (status != HttpStatusCode.NotFound)
                    {
                        throw e;
                    }
                }
                else
                {
                    throw e;
                }
            }
            return null;
        }
        //-----------------------------------------------------------------------------
        // RequestAsync
        //-----------------------------------------------------------------------------
        public void RequestAsync(string Address, string Method, string Params, xHTTPRecv EventRecv)
        {
            try
            {
                // Stored before the request starts, so ResponseAsync can find it when the
                // completion event fires.
                this.EventRecv = EventRecv;

                using (var client = new WebClient())
                {
                    client.Encoding = UTF8Encoding.UTF8;
                    // Both completion events are wired because only one of them fires, depending
                    // on whether the GET path or the upload path runs. The method returns right
                    // after starting the request, and the reply arrives later through
                    // ResponseAsync.
                    client.UploadStringCompleted += ResponseAsync;
                    client.DownloadStringCompleted += ResponseAsync;
                    // WebClient sends no body with GET, so the params go in the query.
                    if (Method == "GET") client.DownloadStringAsync(new Uri(Address + "?" + Params));
                    else client.UploadStringAsync(new Uri(Address), Method, Params);
                }
            }
            catch (WebException e)
            {
                // This catch only sees failures raised while starting the request. Errors of the
                // request itself reach ResponseAsync through Args.Error instead.
                if (e.Response is HttpWebResponse)
                {
                    var response = (HttpWebResponse)e.Response;
                    // using HttpResponse properties do deal with the 404 statuscode appropriateley.
                    HttpStatusCode status = response.StatusCode;

                    if (status != HttpStatusCode.NotFound)
                    {
                        throw e;
                    }
                }
                else
                {
                    throw e;
                }
            }
        }
        //-----------------------------------------------------------------------------
        // RequestAsync
        //-----------------------------------------------------------------------------
        public void RequestAsync(string Address, string Method, NameValueCollection Params, xHTTPRecv EventRecv)
        {
            try
            {
                this.EventRecv = EventRecv;

                using (var client = new WebClient())
                {
                    client.Encoding = UTF8Encoding.UTF8;
                    // UploadValuesCompleted carries bytes, so it binds to the byte-decoding
                    // ResponseAsync overload; the compiler picks each handler by the event's
                    // argument type.
                    client.UploadValuesCompleted += ResponseAsync;
                    client.DownloadStringCompleted += ResponseAsync;
                    if (Method == "GET") client.DownloadStringAsync(new Uri(Address + "?" + ToHttpParams(Params)));
                    else client.UploadValuesAsync(new Uri(Address), Method, Params);
                }
            }
            catch (WebException e)
            {
                if (e.Response is HttpWebResponse)
                {
                    var response = (HttpWebResponse)e.Response;
                    // using HttpResponse properties do deal with the 404 statuscode appropriateley.
                    HttpStatusCode status = response.StatusCode;

                    if (status != HttpStatusCode.NotFound)
                    {
                        throw e;
                    }
                }
                else
                {
                    throw e;
                }
            }
        }
        //-----------------------------------------------------------------------------
        // RequestYield
        //-----------------------------------------------------------------------------
        public IEnumerator RequestYield(string Address, string Method, string Params, xHTTPRecv EventRecv)
        {
            // Cleared first, so the polling loop below waits for this request's reply and not for
            // an earlier one.
            RecvString = null;
            this.EventRecv = EventRecv;

            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.UploadStringCompleted += ResponseAsync;
                    client.DownloadStringCompleted += ResponseAsync;
                    if (Method == "GET") client.DownloadStringAsync(new Uri(Address + "?" + Params));
                    else client.UploadStringAsync(new Uri(Address), Method, Params);
                }
            }
            catch (WebException e)
            {
                if (e.Response is HttpWebResponse)
                {
                    var response = (HttpWebResponse)e.Response;
                    // using HttpResponse properties do deal with the 404 statuscode appropriateley.
                    HttpStatusCode status = response.StatusCode;

                    if (status != HttpStatusCode.NotFound)
                    {
                        throw e;
                    }
                }
                else
                {
                    throw e;
                }
            }
            // Yields once per frame while the reply is pending. A failed or cancelled request sets
            // RecvString to "", which ends the loop; the coroutine has no timeout of its own.
            while (RecvString == null)
            {
                yield return 0;
            }
        }
        //-----------------------------------------------------------------------------
        // RequestYield
        //-----------------------------------------------------------------------------
        public IEnumerator RequestYield(string Address, string Method, NameValueCollection Params, xHTTPRecv EventRecv)
        {
            RecvString = null;
            this.EventRecv = EventRecv;            

            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.UploadValuesCompleted += ResponseAsync;
                    client.DownloadStringCompleted += ResponseAsync;
                    if (Method == "GET") client.DownloadStringAsync(new Uri(Address + "?" + ToHttpParams(Params)));
                    else client.UploadValuesAsync(new Uri(Address), Method, Params);
                }
            }
            catch (WebException e)
            {
                // Unlike the string overload, this one rethrows every WebException, a 404
                // included.
                throw e;
            }
            while (RecvString == null)
            {
                yield return 0;
            }
        }
        //-----------------------------------------------------------------------------
        // ResponseAsync
        //-----------------------------------------------------------------------------
        protected virtual void ResponseAsync(object Sender, UploadStringCompletedEventArgs Args)
        {
            // Args.Result throws when the upload failed or was cancelled: EventRecv then gets an
            // empty reply.
            RecvString = Args.Error != null || Args.Cancelled ? "" : Args.Result;

            if (EventRecv != null) EventRecv.Invoke(RecvString);
        }
        //-----------------------------------------------------------------------------
        // ResponseAsync (form bodies: UploadValuesAsync replies in bytes)
        //-----------------------------------------------------------------------------
        protected virtual void ResponseAsync(object Sender, UploadValuesCompletedEventArgs Args)
        {
            // On error or cancellation the result is "" and Args.Result is never read; otherwise
            // the bytes are decoded as UTF-8. RecvString is set before EventRecv runs, so a
            // RequestYield loop and the callback see the same value.
            RecvString = Args.Error != null || Args.Cancelled ? "" : UTF8Encoding.UTF8.GetString(Args.Result);

            if (EventRecv != null) EventRecv.Invoke(RecvString);
        }
        //-----------------------------------------------------------------------------
        // ResponseAsync (GET: DownloadStringAsync)
        //-----------------------------------------------------------------------------
        protected virtual void ResponseAsync(object Sender, DownloadStringCompletedEventArgs Args)
        {
            // GET replies arrive here. As in the other handlers, RecvString is set before the
            // callback runs, and a null EventRecv is skipped when only RecvString is polled.
            RecvString = Args.Error != null || Args.Cancelled ? "" : Args.Result;

            if (EventRecv != null) EventRecv.Invoke(RecvString);
        }
    }
}
