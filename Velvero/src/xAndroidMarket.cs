/*
 * Returns xOpenSSL.Verify's verdict on signed billing data, using the key xPEM.XmlPublicKey builds
 * from MarketLicense.
 */
namespace Velvero
{  
    public class xAndroidMarket
    {
        public static bool VerifyInAppBilling(string SignedData, string Signature, string MarketLicense)
        {
            return xOpenSSL.Verify(SignedData, Signature, xPEM.XmlPublicKey(MarketLicense));
        }
    }
}
