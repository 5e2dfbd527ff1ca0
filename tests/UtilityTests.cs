/*
 * Checks standalone helpers through their results: xVersion parsing, ordering and stepping,
 * converting a file's line endings, the window xEventTime picks for each repeat type,
 * xSecretManager's encryption, hashing and escaping, and xLocalData's vectors under a
 * comma-decimal culture. File checks work under a temp path named with a fresh Guid and delete it
 * in finally. Several expected strings are fixed outputs of standard encodings and hashes, so any
 * change in casing, padding or character encoding fails a check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void VersionParsesComparesAndSteps()
        {
            xVersion v = "1.2.3.4";
            Assert.Equal(0x01020304, v.Value);
            Assert.Equal("1.2.0.0", new xVersion("1.2").ToString());
            // Parts compare as numbers: 10 is greater than 9, although "1.10" sorts before "1.9"
            // as text.
            Assert.True(new xVersion("1.10") > new xVersion("1.9"));
            Assert.True(v == xVersion.ToVersion(1, 2, 3, 4));
            Assert.Contains((xVersion)"1.2.3.4", new HashSet<xVersion> { v });
            Assert.True(v != null && !(v == null));

            xVersion before = v;
            v++;
            Assert.Equal("1.2.3.5", v.ToString());
            Assert.Equal("1.2.3.4", before.ToString());
            ++v;
            Assert.Equal("1.2.3.6", v.ToString());
            v--;
            --v;
            Assert.Equal("1.2.3.4", v.ToString());
        }

        [Fact]
        public void LineEndsConvertBothWays()
        {
            string file = Path.Combine(Path.GetTempPath(), "lineend_" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                File.WriteAllText(file, "a\r\nb\nc\r\n");
                // true converts to LF only: both CRLF endings change, the lone LF stays, and the
                // call reports a change. A second call finds nothing to do and returns false.
                Assert.True(xTextFormator.ConvertLineEnding(true, file));
                Assert.Equal("a\nb\nc\n", File.ReadAllText(file));
                Assert.False(xTextFormator.ConvertLineEnding(true, file));

                // false turns every LF into CRLF, and again returns false once the file already
                // matches.
                Assert.True(xTextFormator.ConvertLineEnding(false, file));
                Assert.Equal("a\r\nb\r\nc\r\n", File.ReadAllText(file));
                Assert.False(xTextFormator.ConvertLineEnding(false, file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RecentEventWindowForEachRepeatType()
        {
            DateTime start, end;
            // Wednesday 2024-05-15.
            DateTime now = new DateTime(2024, 5, 15, 12, 59, 59);

            // ONCE: milliseconds since 1970 UTC, shown in local time.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.ONCE, 1700000000000L, 1700003600000L, out start, out end);
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1700000000000L).LocalDateTime, start);
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1700003600000L).LocalDateTime, end);

            // DAY 10..12: still today in the last second of hour 12, tomorrow from 13:00 on.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.DAY, 10, 12, out start, out end);
            // The end is the last second of the end hour, so hour 12 ends at 12:59:59, and now, at
            // that very second, still falls in today's window.
            Assert.Equal(new DateTime(2024, 5, 15, 10, 0, 0), start);
            Assert.Equal(new DateTime(2024, 5, 15, 12, 59, 59), end);
            xEventTime.GetRecentEventTime(now.AddSeconds(1), xEventTime.REPEAT_TYPE.DAY, 10, 12, out start, out end);
            Assert.Equal(new DateTime(2024, 5, 16, 10, 0, 0), start);
            Assert.Equal(new DateTime(2024, 5, 16, 12, 59, 59), end);
            // Crossing midnight: 22..2 at noon is tonight 22:00 to 02:59:59.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.DAY, 22, 2, out start, out end);
            Assert.Equal(new DateTime(2024, 5, 15, 22, 0, 0), start);
            Assert.Equal(new DateTime(2024, 5, 16, 2, 59, 59), end);

            // WEEK Monday(2)..Tuesday(3): on Wednesday it is next week's.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.WEEK, 2, 3, out start, out end);
            Assert.Equal(new DateTime(2024, 5, 20, 0, 0, 0), start);
            Assert.Equal(new DateTime(2024, 5, 21, 23, 59, 59), end);
            // 2..4 reaches Wednesday, so the window holding now is this week's, starting on
            // Monday.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.WEEK, 2, 4, out start, out end);
            Assert.Equal(new DateTime(2024, 5, 13, 0, 0, 0), start);

            // MONTH days 10..14: on the 15th it is next month's; 10..15 is this month's.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.MONTH, 10, 14, out start, out end);
            Assert.Equal(new DateTime(2024, 6, 10, 0, 0, 0), start);
            Assert.Equal(new DateTime(2024, 6, 14, 23, 59, 59), end);
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.MONTH, 10, 15, out start, out end);
            // 10..15 still holds the 15th, so the window ends at tonight's last second.
            Assert.Equal(new DateTime(2024, 5, 15, 23, 59, 59), end);
            // 25..5 wraps: it starts on the 25th of the month before, and moves on to this month's 25th.
            xEventTime.GetRecentEventTime(new DateTime(2025, 3, 2), xEventTime.REPEAT_TYPE.MONTH, 25, 5, out start, out end);
            Assert.Equal(new DateTime(2025, 2, 25), start);
            Assert.Equal(new DateTime(2025, 3, 5, 23, 59, 59), end);
            xEventTime.GetRecentEventTime(new DateTime(2025, 2, 3), xEventTime.REPEAT_TYPE.MONTH, 25, 5, out start, out end);
            // Before the 5th, the open window is the one that began on the previous month's 25th.
            Assert.Equal(new DateTime(2025, 1, 25), start);
            xEventTime.GetRecentEventTime(new DateTime(2025, 3, 10), xEventTime.REPEAT_TYPE.MONTH, 25, 5, out start, out end);
            // After the 5th, the next window starts on this month's 25th and ends on the 5th of
            // the month after.
            Assert.Equal(new DateTime(2025, 3, 25), start);
            Assert.Equal(new DateTime(2025, 4, 5, 23, 59, 59), end);

            // YEAR: days after January 1.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.YEAR, 130, 140, out start, out end);
            Assert.Equal(new DateTime(2024, 5, 10, 0, 0, 0), start);
            Assert.Equal(new DateTime(2024, 5, 20, 23, 59, 59), end);
            // 0..0 is the whole year, leap or common.
            xEventTime.GetRecentEventTime(now, xEventTime.REPEAT_TYPE.YEAR, 0, 0, out start, out end);
            Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 59), end);
            xEventTime.GetRecentEventTime(new DateTime(2025, 6, 1), xEventTime.REPEAT_TYPE.YEAR, 0, 0, out start, out end);
            Assert.Equal(new DateTime(2025, 1, 1), start);
            Assert.Equal(new DateTime(2025, 12, 31, 23, 59, 59), end);
        }

        [Fact]
        public void SecretsRoundTrip()
        {
            EngineHost.Reset();
            var secret = new xSecretManager();
            // No key yet: empty, as xRemoteMethod expects.
            Assert.Equal("", secret.PublicKey);
            Assert.Equal("", secret.PrivateKey);

            // Non-ASCII text must survive AES, and decrypting with the wrong key must not give it
            // back.
            string sealedText = secret.EncryptAES("hello 한국", "key-one");
            Assert.NotEqual("hello 한국", sealedText);
            Assert.Equal("hello 한국", secret.DecryptAES(sealedText, "key-one"));
            Assert.NotEqual("hello 한국", secret.DecryptAES(sealedText, "key-two"));

            Assert.Equal("aGk=", xSecretManager.EncryptBase64("hi"));
            Assert.Equal("hi", xSecretManager.DecryptBase64("aGk="));

            // The MD5 digest is lowercase hex; CompareMD5String accepts the uppercase form too.
            Assert.Equal("9098b617171e5464c43a69093fed6963", xSecretManager.EncryptMD5String("abc"));
            Assert.True(xSecretManager.CompareMD5String("abc", "90DAD17FCFF9DC007EECF3757E79146E"));

            // All five XML special characters are escaped, and the ampersand only once, not again
            // inside the entities just written.
            Assert.Equal("a&lt;b&gt;&amp;&quot;c&apos;", xSecretManager.EscapeXML("a<b>&\"c'"));
            Assert.Equal("Kim &amp; &quot;Lee&quot;", xSecretManager.EscapeXML("Kim & \"Lee\""));
            Assert.Equal("a<b>&\"c'", xSecretManager.UnescapeXML("a&lt;b&gt;&amp;&quot;c&apos;"));
            // Spaces become '+', reserved characters are percent-encoded in lowercase hex, and ä
            // becomes its two UTF-8 bytes.
            Assert.Equal("a+b%26c%3d%c3%a4", xSecretManager.EscapeURL("a b&c=ä"));
            Assert.Equal("a b&c=ä", xSecretManager.UnescapeURL("a+b%26c%3d%c3%a4"));

            string dir = Path.Combine(Path.GetTempPath(), "secret_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string data = Path.Combine(dir, "data.txt");
                File.WriteAllText(data, "abc");
                // A file hashes to the same digest as the string it holds.
                Assert.True(xSecretManager.CompareMD5File(data, "9098b617171e5464c43a69093fed6963"));

                string priv = Path.Combine(dir, "private.key"), pub = Path.Combine(dir, "public.key");
                // Each key file holds the same text the manager then exposes as PrivateKey or
                // PublicKey.
                Assert.True(secret.GenerateRSAKeys(priv, pub));
                Assert.Equal(secret.PrivateKey, File.ReadAllText(priv));
                Assert.Equal(secret.PublicKey, File.ReadAllText(pub));

                string rsa = secret.EncryptRSA("for your eyes");
                Assert.NotEqual("for your eyes", rsa);
                Assert.Equal("for your eyes", secret.DecryptRSA(rsa));
                // Longer than one RSA block: the encryption fails and hands back no plain text.
                Assert.Null(secret.EncryptRSA(new string('x', 200)));

                // Keys read back from the files work in another manager.
                var other = new xSecretManager();
                other.PublicKey = File.ReadAllText(pub);
                other.PrivateKey = File.ReadAllText(priv);
                // Each manager decrypts what the other encrypted, in both directions.
                Assert.Equal("again", secret.DecryptRSA(other.EncryptRSA("again")));
                Assert.Equal("again", other.DecryptRSA(secret.EncryptRSA("again")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LocalDataVectorsReadMissingAsZeroAndSurviveACommaLocale()
        {
            EngineHost.Reset();
            // A key never written reads as zero; the quaternion comes back all zeros, not as the
            // identity rotation.
            Assert.Equal(Vector3.zero, xLocalData.GetVector3("A", "never"));
            Assert.Equal(new Quaternion(0f, 0f, 0f, 0f), xLocalData.GetQuaternion("A", "never"));

            var culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // de-DE writes decimals with a comma; the values must still read back unchanged,
                // so the stored form is not tied to the current culture.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                xLocalData.SetVector2("A", "v2", new Vector2(1.5f, -2.25f));
                xLocalData.SetVector4("A", "v4", new Vector4(0.5f, 1f, 2.5f, 3f));
                Assert.Equal(new Vector2(1.5f, -2.25f), xLocalData.GetVector2("A", "v2"));
                Assert.Equal(new Vector4(0.5f, 1f, 2.5f, 3f), xLocalData.GetVector4("A", "v4"));
            }
            finally
            {
                // Restored in finally so code run later on this thread sees the old culture even
                // when an assertion fails.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
