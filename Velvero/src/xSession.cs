/*
 * Keeps a static registry of sessions keyed by ID, each holding named data. Every access to the
 * data pushes the session's close time LifeTime further ahead, and CheckAlive closes sessions
 * whose time has passed.
 */
using UnityEngine;
using System.Collections.Generic;




namespace Velvero
{
public class xSession : xObject
{
    public static double LifeTime = 10.0f;
    /// <summary>
    /// The constructor adds each session here under its ID, replacing any earlier session with the
    /// same ID, and Close removes it.
    /// </summary>
    protected static xSafeDictionary<string, xSession> Sessions = new xSafeDictionary<string, xSession>();

    public string SessionID { get; protected set; }
    public xNetworkConnection NetConnection { get; protected set; }

    protected xSafeDictionary<string, object> Data = new xSafeDictionary<string, object>();
    protected double CloseTime;

    public static void CheckAlive(double Now)
    {
        foreach (var Session in Sessions.Values)
            if (Now >= Session.CloseTime)
                Session.Close();
    }

    public static xSession GetSession(string SessionID)
    {
        return Sessions[SessionID];
    }

    public xSession(string SessionID, xNetworkConnection NetConnection)
    {
        this.SessionID = SessionID;
        this.NetConnection = NetConnection;
        // Example: created at 100, the session closes at 110 unless it is used again.
        CloseTime = xTime.Now() + LifeTime;
        Sessions[SessionID] = this;
    }

    public void OnUpdate(double Now)
    {
        DBUpdate(Now);
    }

    public void Close()
    {
        DBUpdate(0.0d);

        Sessions.Remove(SessionID);
    }

    public void DBUpdate(double Now)
    {
    }

    public override object this[string Name]
    {
        get
        {
            // A read at 105 moves the close time to 115, and writes do the same.
            CloseTime = xTime.Now() + LifeTime;
            return Data[Name];
        }
        set
        {
            CloseTime = xTime.Now() + LifeTime;
            Data[Name] = value;
        }
    }
}
}
