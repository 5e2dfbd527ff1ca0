/*
 * Tests two things. The first is mapping JSON text onto xObject subclasses and writing it back
 * out. The second is the xHttpRequest, xJsonRequest and xWebRequest clients, run against local
 * test servers. The JSON tests build objects through the base constructors or xJsonData.Mapping,
 * then check the fields, the text from ToString, MemberString and xJson.Encode, and a second
 * decode of that text. The HTTP tests start a TestHttpServer or a raw TestTcpServer whose handler
 * echoes what it got, then compare each reply with the method, path, query and body sent. They
 * cover synchronous calls, RequestAsync callbacks and RequestYield coroutines driven by Run. Async
 * results come back through ManualResetEventSlim or BlockingCollection, each waited on for at most
 * 5 s.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    /// <summary>
    /// The public fields are what the JSON maps onto; the tests read Name and Count back from a
    /// nested object and from list elements. The parameterless constructor also serves as JsonBag's
    /// field initializer.
    /// </summary>
    public class JsonItem : xObject
    {
        public string Name;
        public int Count;
        public JsonItem() { }
        public JsonItem(string JsonString) : base(JsonString) { }
        public JsonItem(xJsonData JsonData) : base(JsonData) { }
    }

    /// <summary>
    /// Holds one field of each value kind the mapping test needs: string, int, double, bool, a
    /// nested object and a list of objects. Main and Items start non-null, since field initializers
    /// run before the base constructor that receives the JSON.
    /// </summary>
    public class JsonBag : xObject
    {
        public string Owner;
        public int Gold;
        public double Rate;
        public bool Open;
        public JsonItem Main = new JsonItem();
        public List<JsonItem> Items = new List<JsonItem>();
        public JsonBag() { }
        public JsonBag(string JsonString) : base(JsonString) { }
    }

    public class JsonHttpTests
    {
        [Fact]
        public void JsonFillsObjectsAndWritesThemBack()
        {
            // The key "gold" is lowercase while the field is Gold, yet Gold reads 12, so key
            // matching ignores case. "Missing" has no field and a null value, and the mapping must
            // go on past it. The escaped quotes in Owner check that \" inside a string is
            // unescaped.
            var bag = new JsonBag("{\"Owner\":\"Ann \\\"A\\\"\",\"gold\":12,\"Rate\":2.5,\"Open\":true,\"Main\":{\"Name\":\"sword\",\"Count\":1},"
                                + "\"Items\":[{\"Name\":\"gem\",\"Count\":3},{\"Name\":\"orb\",\"Count\":-4}],\"Missing\":null}");
            Assert.Equal("Ann \"A\"", bag.Owner);
            Assert.Equal(12, bag.Gold);
            Assert.Equal(2.5, bag.Rate);
            Assert.True(bag.Open);
            Assert.Equal("sword", bag.Main.Name);
            Assert.Equal(2, bag.Items.Count);
            Assert.Equal("orb", bag.Items[1].Name);
            // The -4 checks that a negative number is parsed with its sign.
            Assert.Equal(-4, bag.Items[1].Count);

            // Written back: fields as text under lowercased keys (ToString) or field names (MemberString).
            string text = bag.ToString();
            // The quotes inside Owner are escaped again on output.
            Assert.Contains("\"owner\":\"Ann \\\"A\\\"\"", text);
            // Gold is written as the string "12", not the number 12.
            Assert.Contains("\"gold\":\"12\"", text);
            Assert.Contains("\"Owner\":\"Ann \\\"A\\\"\"", xObject.MemberString(bag));
            // Reading the lowercased, all-text output back restores the typed fields: "12" becomes
            // the int 12, and the bool and the nested object come back too. So text values are
            // converted back to each field's type.
            var again = new JsonBag(text);
            Assert.Equal(bag.Owner, again.Owner);
            Assert.Equal(12, again.Gold);
            Assert.True(again.Open);
            Assert.Equal("sword", again.Main.Name);

            // Encode writes an xObject value as an object of its fields (as xRemoteObjectTable saves rows).
            var rows = new Dictionary<string, xJsonData> { ["7"] = (xJsonData)(xObject)bag.Items[0] };
            string json = xJson.Encode(rows, false);
            // Unlike ToString, Encode keeps the declared field names and writes Count as the bare
            // number 3 rather than as text.
            Assert.Equal("{\"7\":{\"Name\":\"gem\",\"Count\":3}}", json);
            Dictionary<string, xJsonData> back = xJson.Decode(json);
            // Decode returns the top-level object as a dictionary; indexing and the int cast read
            // nested values.
            Assert.Equal(3, (int)back["7"]["Count"]);
        }

        [Fact]
        public void HttpRequestSendsBodiesAndReturnsReply()
        {
            // The handler gets the parsed request and its body text. A null answer makes the
            // server fail the call with 404, which Request reports as null.
            using var server = new TestHttpServer((req, body) =>
                req.RawUrl == "/missing" ? null : req.HttpMethod + " " + req.RawUrl + " " + body);
            var http = new xHttpRequest();

            Assert.Equal("POST /a hello", http.Request(server.Url + "a", "POST", "hello"));
            var form = new NameValueCollection { { "k", "v w" }, { "n", "1&2" } };
            // A NameValueCollection body is form-encoded: the space becomes + and the & inside a
            // value becomes %26, so 1&2 stays one value.
            Assert.Equal("POST /f k=v+w&n=1%262", http.Request(server.Url + "f", "POST", form));
            // For GET, the string argument becomes the query after ? and the body is empty, hence
            // the trailing space in the echo.
            Assert.Equal("GET /g?q=1 ", http.Request(server.Url + "g", "GET", "q=1"));
            // A form sent by GET is encoded as for POST, but it goes into the query.
            Assert.Equal("GET /h?k=v+w&n=1%262 ", http.Request(server.Url + "h", "GET", form));
            Assert.Null(http.Request(server.Url + "missing", "POST", "x"));

            string got = null;
            var done = new ManualResetEventSlim();
            // The callback runs on another thread, so the test waits on the event, for up to 5 s,
            // before reading got.
            http.RequestAsync(server.Url + "s", "POST", "async", r => { got = r; done.Set(); });
            Assert.True(done.Wait(5000));
            Assert.Equal("POST /s async", got);

            // Reset is needed, or the second wait would pass at once on the first Set.
            done.Reset();
            http.RequestAsync(server.Url + "v", "POST", form, r => { got = r; done.Set(); });
            Assert.True(done.Wait(5000));
            Assert.Equal("POST /v k=v+w&n=1%262", got);
        }

        [Fact]
        public void JsonRequestSendsEncodedDataAndDecodesReply()
        {
            // The reply wraps the raw body inside JSON, so it only parses if xJsonRequest sent the
            // data JSON-encoded.
            using var server = new TestHttpServer((req, body) => "{\"path\":\"" + req.Url.AbsolutePath + "\",\"got\":" + body + "}");
            var json = new xJsonRequest();
            // Implicit conversions from int, string and the collections build the xJsonData tree.
            xJsonData send = new Dictionary<string, xJsonData> { ["id"] = 5, ["tags"] = new List<xJsonData> { "a", "b" } };

            // reply["got"] holds the decoded copy of what was sent, so the checks cover both
            // encoding and decoding.
            xJsonData reply = json.Request(server.Url + "j", "POST", send);
            Assert.Equal("/j", (string)reply["path"]);
            Assert.Equal(5, (int)reply["got"]["id"]);
            Assert.Equal("b", (string)reply["got"]["tags"][1]);

            xJsonData asyncReply = null;
            var done = new ManualResetEventSlim();
            // The same exchange again, through the callback path and on path /k.
            json.RequestAsync(server.Url + "k", "POST", send, r => { asyncReply = r; done.Set(); });
            Assert.True(done.Wait(5000));
            Assert.Equal("/k", (string)asyncReply["path"]);
            Assert.Equal("a", (string)asyncReply["got"]["tags"][0]);
        }

        [Fact]
        public void WebRequestSendsRawRequestAndReturnsBody()
        {
            // Echoes the raw request (line ends as \n), head then body by Content-Length.
            using var server = new TestTcpServer(reader =>
            {
                // Reads header lines until the empty one and stores each with \n, since ReadLine
                // drops the line ending; Content-Length tells how many body chars to read next.
                var received = new StringBuilder();
                int length = 0;
                for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
                {
                    received.Append(line).Append('\n');
                    // 16 is the length of "Content-Length: ".
                    if (line.StartsWith("Content-Length: ")) length = int.Parse(line.Substring(16));
                }
                var body = new char[length];
                reader.ReadBlock(body, 0, length);
                string echo = received.Append('\n').Append(body).ToString();
                // Content-Length is the UTF-8 byte count of the echo.
                return "HTTP/1.1 200 OK\r\nContent-Length: " + Encoding.UTF8.GetByteCount(echo) + "\r\n\r\n" + echo;
            });
            string host = "127.0.0.1:" + server.Port;
            var form = new NameValueCollection { { "a", "1" }, { "b", "x y" } };
            // The static Request goes over a plain socket, and the echoed request text is checked
            // header by header.
            string post = xWebRequest.Request("http://" + host + "/p", "POST", form);
            Assert.StartsWith("POST /p HTTP/1.1\nHost: " + host + "\n", post);
            Assert.Contains("\nContent-type: application/x-www-form-urlencoded\n", post);
            // a=1&b=x+y is 9 bytes, so the Content-Length sent matches the encoded form.
            Assert.Contains("\nContent-Length: 9\n", post);
            Assert.EndsWith("\n\na=1&b=x+y", post);
            // The GET string "q r" becomes the query q+r: the space is encoded and no = is added.
            // GET sends no body, so the whole request is the request line, Host, Accept and
            // Connection: close.
            Assert.Equal("GET /g?q+r HTTP/1.1\nHost: " + host + "\nAccept: */*\nConnection: close\n\n",
                         xWebRequest.Request("http://" + host + "/g", "GET", "q r"));
            // A GET string that already holds = and & keeps them; only the space is encoded.
            Assert.StartsWith("GET /g?a=1&b=x+y HTTP/1.1\n", xWebRequest.Request("http://" + host + "/g", "GET", "a=1&b=x y"));
        }

        [Fact]
        public void WebRequestReadsTheWholeReply()
        {
            // A body of 10000 bytes checks that the reply is read up to its full Content-Length.
            string big = new string('x', 10000);
            using var server = new TestTcpServer(reader =>
            {
                string first = reader.ReadLine();
                // Skips the rest of the request head; no request body is read.
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                if (first.StartsWith("GET /big")) return "HTTP/1.1 200 OK\r\nContent-Length: 10000\r\n\r\n" + big;
                // Two chunks of 5 and 6 bytes, then the 0 terminator; the client must join them
                // into "hello world".
                if (first.StartsWith("GET /chunked")) return "HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n5\r\nhello\r\n6\r\n world\r\n0\r\n\r\n";
                // Any other path gets no bytes at all.
                return "";
            });
            string url = "http://127.0.0.1:" + server.Port + "/";
            Assert.Equal(big, xWebRequest.Request(url + "big", "GET", "q"));
            Assert.Equal("hello world", xWebRequest.Request(url + "chunked", "GET", "q"));

            var web = new xWebRequest();
            var got = new BlockingCollection<string>();
            var form = new NameValueCollection { { "q", "1" } };
            // RequestAsync returns a bool, true here, and hands the reply to got.Add on another
            // thread.
            Assert.True(web.RequestAsync(url + "big", "GET", form, got.Add));
            Assert.True(got.TryTake(out var reply, 5000));
            Assert.Equal(big, reply);
            Assert.True(web.RequestAsync(url + "chunked", "GET", form, got.Add));
            Assert.True(got.TryTake(out reply, 5000));
            Assert.Equal("hello world", reply);
            // The server closes without a reply: the coroutine still ends.
            Run(web.RequestUnity3D(url + "none", "GET", "q"));
        }

        /// <summary>Runs a RequestYield coroutine to its end, for at most 5 s.</summary>
        static void Run(IEnumerator Routine)
        {
            // Drives the enumerator by hand, as a coroutine runner would. A nested IEnumerator is
            // run to its end first. The 5 s check is made at each step, so a routine that never
            // ends fails the test. The short sleep gives the request thread time to progress.
            var watch = Stopwatch.StartNew();
            while (Routine.MoveNext()) { if (Routine.Current is IEnumerator Inner) Run(Inner); Assert.True(watch.Elapsed.TotalSeconds < 5, "RequestYield never ended"); Thread.Sleep(2); }
        }

        /// <summary>
        /// Exposes RequestYield to the test; it sends the int 1 as data with no callback.
        /// </summary>
        class JsonYield : xJsonRequest { public IEnumerator Yield(string Address) => RequestYield(Address, "POST", 1, null); }

        [Fact]
        public void FailedAsyncRequestReachesTheCallback()
        {
            // This server fails every call. dead is the address of a server that is already
            // disposed, so calls to it cannot connect.
            using var server = new TestHttpServer((req, body) => (string)null);
            string dead;
            using (var gone = new TestHttpServer((req, body) => (string)null)) dead = gone.Url;
            var http = new xHttpRequest();
            var got = new BlockingCollection<string>();
            http.RequestAsync(server.Url + "a", "POST", "x", got.Add);
            Assert.True(got.TryTake(out var reply, 5000));
            // A failed call still reaches the callback, with an empty string rather than null.
            Assert.Equal("", reply);
            http.RequestAsync(dead + "b", "POST", new NameValueCollection { { "k", "v" } }, got.Add);
            Assert.True(got.TryTake(out reply, 5000));
            Assert.Equal("", reply);
            // With a null callback, the result is read from RecvString once the coroutine ends,
            // and a failure leaves it empty.
            Run(http.RequestYield(dead + "c", "POST", "x", null));
            Assert.Equal("", http.RecvString);

            var json = new xJsonRequest();
            var done = new ManualResetEventSlim();
            json.RequestAsync(server.Url + "j", "POST", 1, r => done.Set());
            Assert.True(done.Wait(5000));
            // xJsonRequest also keeps the raw reply text in RecvString, which is empty after a
            // failure.
            Assert.Equal("", json.RecvString);
            var yielding = new JsonYield();
            Run(yielding.Yield(dead + "y"));
            // RecvData, the decoded reply, stays null when the call fails.
            Assert.Null(yielding.RecvData);
        }

        [Fact]
        public void AsyncGetSendsItsParamsInTheQuery()
        {
            // Answers a JSON string, so that xJsonRequest can decode it too.
            using var server = new TestHttpServer((req, body) => "\"" + req.HttpMethod + " " + req.RawUrl + " " + body + "\"");
            var http = new xHttpRequest();
            var form = new NameValueCollection { { "k", "v w" } };
            var got = new BlockingCollection<string>();
            http.RequestAsync(server.Url + "a", "GET", "q=1", got.Add);
            Assert.True(got.TryTake(out var reply, 5000));
            // The query comes from the string argument and the body is empty, so the echo ends
            // with a space before the closing quote.
            Assert.Equal("\"GET /a?q=1 \"", reply);
            http.RequestAsync(server.Url + "b", "GET", form, got.Add);
            Assert.True(got.TryTake(out reply, 5000));
            Assert.Equal("\"GET /b?k=v+w \"", reply);
            Run(http.RequestYield(server.Url + "c", "GET", "q=2", null));
            Assert.Equal("\"GET /c?q=2 \"", http.RecvString);
            Run(http.RequestYield(server.Url + "d", "GET", form, null));
            Assert.Equal("\"GET /d?k=v+w \"", http.RecvString);

            var json = new xJsonRequest();
            var jsonReply = new BlockingCollection<xJsonData>();
            json.RequestAsync(server.Url + "j", "GET", 7, jsonReply.Add);
            Assert.True(jsonReply.TryTake(out var data, 5000));
            // The int 7 sent by GET becomes the query ?7. The reply is a JSON string, so the cast
            // to string reads it.
            Assert.Equal("GET /j?7 ", (string)data);
        }

        /// <summary>
        /// The arrays and the untyped ArrayList check that Mapping fills collections other than
        /// List; the arrays start empty and are replaced.
        /// </summary>
        public class ArrayBag : xObject { public ArrayList Raw = new ArrayList(); public int[] Ids = new int[0]; public JsonItem[] Items = new JsonItem[0]; }
        public class ScoreBag : xObject { public List<int> Scores = new List<int>(); public List<string> Tags = new List<string>(); }

        [Fact]
        public void JsonArraysOfPlainValuesFillLists()
        {
            // Mapping fills the instance it is given, and the result is cast back to ScoreBag.
            var bag = (ScoreBag)xJsonData.Mapping(new ScoreBag(), "{\"Scores\":[5,6,7],\"Tags\":[\"a\",\"b\"]}");
            Assert.Equal(new[] { 5, 6, 7 }, bag.Scores);
            Assert.Equal(new[] { "a", "b" }, bag.Tags);

            var arrays = (ArrayBag)xJsonData.Mapping(new ArrayBag(), "{\"Raw\":[\"a\",\"b\"],\"Ids\":[5,6],\"Items\":[{\"Name\":\"gem\",\"Count\":3}]}");
            // The ArrayList takes the JSON values as they are, strings here, since it has no
            // element type to convert to.
            Assert.Equal(new object[] { "a", "b" }, arrays.Raw.ToArray());
            Assert.Equal(new[] { 5, 6 }, arrays.Ids);
            Assert.Equal("gem", Assert.Single(arrays.Items).Name);
        }
    }
}
