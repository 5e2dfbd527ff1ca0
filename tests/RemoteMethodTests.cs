/*
 * Drives one remote method through a local SOAP stub at each secret level, then through a lost
 * server. The managers and a service root holding the connection, service, controller and method
 * are built inactive, filled, then woken. Once the woken connection holds its key, the test copies
 * the client's secret key, the RSA private key and the app index into the stub so it can read
 * every level. Each level must cost exactly one request and fill the out object, the out items and
 * the keyed table of a nested member. After the stub stops, the callback must get the connection
 * failure code.
 */
using System.Collections.Generic;
using UnityEngine;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    /// <summary>The component a remote call's OutObjects fill.</summary>
    public class RemoteProfile : MonoBehaviour
    {
        /// <summary>
        /// Set from the reply's out values; the loop clears these before each request, so every
        /// pass proves a fresh fill.
        /// </summary>
        public string Nick;
        public int Level;
        public string Time;
    }

    /// <summary>An out-item target whose table is one member down: Bag.Rows.</summary>
    public class RemoteHolder : MonoBehaviour { public RemoteBag Bag = new RemoteBag(); }
    public class RemoteBag { public RemoteRows Rows = new RemoteRows(); }
    /// <summary>
    /// The table that OutObjectItems with Name "Bag" and SubName "Rows" fills, keyed by each item's
    /// "ID" value.
    /// </summary>
    public class RemoteRows : xRemoteStringTable { }

    public class RemoteMethodTests
    {
        [Fact]
        public void RemoteMethodCallsTheSoapServiceAtEachLevel()
        {
            // Clears the engine stub's scenes, objects and logs so state from other tests cannot
            // leak in.
            EngineHost.Reset();
            using var server = new Stubs.SoapService(0, null, "AUTH7");
            server.Start();

            // The scene: managers, a service root (connection, secret manager), a controller and a method.
            var managers = new GameObject("Managers");
            // Components are added while the object is inactive, so all fields are set before
            // Unity calls Awake on activation.
            managers.SetActive(false);
            managers.AddComponent<xNetworkManager>();
            managers.AddComponent<xSoapManager>().Namespace = new xSoapNamespace();
            var codes = managers.AddComponent<xResultCode>();

            var root = new GameObject("Service");
            root.SetActive(false);
            var connection = root.AddComponent<xUnityHttpConnection>();
            connection.Hosts = new List<xStringKeyPair> { new xStringKeyPair("Local", "127.0.0.1:" + server.Port) };
            connection.SecretManager = new xSecretManager();
            connection._AuthKey = "AUTH7";
            connection.AppIdx = "7";
            // A separate manager makes the key pair: the connection gets only the public key, and
            // the stub later gets the private key to read RSA requests.
            var rsa = new xSecretManager();
            rsa.GenerateRSAKeys();
            connection.SecretManager.PublicKey = rsa.PublicKey;
            var service = root.AddComponent<xRemoteService>();
            service.Connection = connection;
            service._Name = "Game";
            var controllerObject = new GameObject("User");
            controllerObject.transform.SetParent(root.transform);
            var controller = controllerObject.AddComponent<xRemoteController>();
            controller._Name = "User";
            var method = controllerObject.AddComponent<xRemoteMethod>();
            method._Name = "GetProfile";
            method._ItemsName = "Item";
            // A value with a character that XML must escape, checked again on the profile after
            // the round trip.
            method.InParams["Nick"] = "Kim & Lee";
            method.InParams["Level"] = "42";
            // Both calls pass -1, and the two out items asserted below show that each call added a
            // new in item.
            method.SetInItem(-1, "Id", "9");
            method.SetInItem(-1, "Id", "10");
            var profile = new GameObject("Profile").AddComponent<RemoteProfile>();
            method.OutObjects.Add(new xRemoteMethod.OutObjectInfo { Object = profile.gameObject, Component = "RemoteProfile" });
            var holder = new GameObject("Holder").AddComponent<RemoteHolder>();
            // Each out item becomes a row of holder.Bag.Rows, keyed by the item's ID column.
            method.OutObjectItems.Add(new xRemoteMethod.OutObjectInfo { Object = holder.gameObject, Component = "RemoteHolder", Name = "Bag", SubName = "Rows", SubKeyName = "ID" });
            // The managers wake before the service root, so they already exist when the connection
            // and the service wake.
            managers.SetActive(true);
            root.SetActive(true);
            EngineHost.Step();
            // Read only after a step, once the woken connection has set up its keys.
            server.SecretKey = connection.SecretKey;
            server.PrivateKey = rsa.PrivateKey;
            server.AppIdx = connection.AppIdx;

            // Maps each secret level to the path prefix the stub records; the plain level sends
            // none.
            var levels = new Dictionary<int, string> { [xSecretLevel.SECRET_NONE] = "", [xSecretLevel.SECRET_BASE64] = "S064/", [xSecretLevel.SECRET_AES] = "S128/" };
            foreach (var (level, header) in levels)
            {
                method._SecretLevel = level;
                profile.Nick = null; profile.Level = 0; method.RecvTime = null; holder.Bag.Rows.Clear();
                int served = server.Served;
                xRemoteMethod got = null;
                method.Request(m => got = m);
                Assert.True(EngineHost.RunUntil(() => got != null, 10f), "no reply at level " + level);
                // Exactly one request per call, so a level that retried or sent twice would fail
                // here.
                Assert.Equal(served + 1, server.Served);
                Assert.Equal(header, server.LastLevel);
                Assert.Equal(xResultCode.ERROR_SUCCESS, got.ResultCode);
                Assert.Equal("Kim & Lee", profile.Nick);
                Assert.Equal(42, profile.Level);
                Assert.False(string.IsNullOrEmpty(method.RecvTime));
                Assert.Equal(2, method.OutItems.Count);
                // The second in item had Id 10, and the stub echoes it back as ID.
                Assert.Equal("10", method.OutItems[1]["ID"]);
                // The row keyed 10 holds Index "1", the zero-based place of the second item.
                Assert.Equal("1", holder.Bag.Rows[10L, "Index"].Value);
                // One more frame before the next level's request reuses the same method.
                EngineHost.Step();
            }

            // RSA: the request must fit in one block, so a short method.
            var ping = controllerObject.AddComponent<xRemoteMethod>();
            ping._Name = "Ping";
            ping._SecretLevel = xSecretLevel.SECRET_RSA;
            ping.InParams["N"] = "5";
            xRemoteMethod pong = null;
            ping.Request(m => pong = m);
            Assert.True(EngineHost.RunUntil(() => pong != null, 10f), "no reply at the RSA level");
            Assert.Equal("R128/", server.LastLevel);
            Assert.Equal(xResultCode.ERROR_SUCCESS, pong.ResultCode);
            // The stub echoes the in parameter, so N comes back as "5".
            Assert.Equal("5", ping.OutParams["N"]);

            // Server gone: the retries run out and the callback sees the connection failure code.
            server.Stop();
            xRemoteMethod failed = null;
            method.Request(m => failed = m);
            Assert.True(EngineHost.RunUntil(() => failed != null, 20f));
            // The runner waits up to 20 seconds, longer than the per-level wait, to leave room for
            // the retries.
            Assert.Equal(xResultCode.ERROR_FAILED_CONECTION, failed.ResultCode);
            // The code table's name lookup turns the numeric code back into its constant's name.
            Assert.Equal("ERROR_FAILED_CONECTION", codes.GetCodeName(failed.ResultCode));
        }
    }
}
