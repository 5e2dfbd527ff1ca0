/*
 * Three integer constants naming network request states: Idle, Requesting and Again.
 */
namespace Velvero {

    public class xNetworkState {
        public const int Idle = 0;
        public const int Requesting = 1;
        public const int Again = 2;
    }

}
