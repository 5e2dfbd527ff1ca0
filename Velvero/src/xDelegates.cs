namespace Velvero {

	// xHTTPRecv : text of an HTTP response
	public delegate void xHTTPRecv(string RecvString);

	// xJsonRecv : decoded JSON response
	public delegate void xJsonRecv(xJsonData RecvData);

	// xOnRecv : one packet received on a connection
	public delegate void xOnRecv(xNetworkConnection Connection, xBitStream Stream);

	// xOnLogout : the connection whose session ended
	public delegate void xOnLogout(xNetworkConnection Connection);
}
