/*
 * Holds an output bit stream and the xTime.Now value captured at creation. ProcessingTime is the
 * current xTime.Now minus that captured time.
 */
namespace Velvero
{
    public class xNetworkObject
    {
        public xBitStream OutStream = new xBitStream();
        private double CreateTime = xTime.Now();

        public xNetworkObject()
        {
        }

        public xNetworkObject(xNetworkConnection Connection, xBitStream InStream)
        {
        }

        public double ProcessingTime
        {
            get
            {
                return xTime.Now() - CreateTime;
            }
        }
    }
}
