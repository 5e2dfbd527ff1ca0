/*
 * Sends queued remote calls one at a time over WWW, with automatic retries, a timeout and a
 * reconnect dialog. Request only enqueues the call. Update starts the Run coroutine when State is
 * Idle and no request is live. Run dequeues one call, stamps it with a packet id and loops over
 * attempts until the call gets its response or is given up. All of these share State: Run sets
 * Requesting, Retry sets Again and Disconnect sets Idle, and each change opens or closes the
 * requesting dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velvero
{
  public class xNetworkManager : xMonoBehaviour
  {
    public static xNetworkManager I;
    public xDialog ReconnectDlg;
    public xDialog RequestingDlg;

    #region RequestState
    [xReadOnly]
    public double RequestingTime;
    /// <summary>
    /// Number of attempts before the reconnect dialog appears for errors that are not timeouts;
    /// with 3, a failing call is sent up to three times, 0.5 s apart.
    /// </summary>
    public int AutoRetryCount = 3;
    public float RequestTimeout = 10f;

    [xConstIntEnum(typeof(xNetworkState),true)]
    public int _State;
    /// <summary>
    /// Setting State also drives the requesting dialog: closed at Idle, open otherwise.
    /// </summary>
    public int State
    {
      get { return _State; }
      set
      {
        _State = value;
        if (RequestingDlg != null)
        {
          if (_State == xNetworkState.Idle)
          {
            RequestingDlg.Close();
          }
          else
          {
            RequestingDlg.Open();
          }
        }
      }
    }
    #endregion

    #region Request
    /// <summary>
    /// The live request, non-null from an attempt's start until Run ends, which holds Update back.
    /// </summary>
    private WWW WebRequest;
    private Queue<xRemoteMethod> RequestQueue = new Queue<xRemoteMethod>();

    /// <summary>
    /// Packet id shared across calls: AuthType 1 restarts it at a random value from 1 to 1023,
    /// AuthType 2 adds one, and any other type reuses the current value.
    /// </summary>
    protected int PacketCount;
    private xRemoteMethod LastMethod;
    #endregion

    protected override void Awake()
    {
      base.Awake();

      if (I == null)
      {
        I = this;
      }

      if (ReconnectDlg == null)
      {
        Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(new { ReconnectDlg }, xHTMLColor.Orange));
      }
      if (RequestingDlg == null)
      {
        Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(new { RequestingDlg }, xHTMLColor.Orange));
      }

      // Starting at Idle closes the requesting dialog, so no overlay remains from the scene setup.
      State = xNetworkState.Idle;
      if (ReconnectDlg != null)
      {
        ReconnectDlg.Close();
      }
    }
    
    #region Manage Request
    public void Request(xRemoteMethod Method)
    {
      RequestQueue.Enqueue(Method);
    }

    /// <summary>
    /// Lets a Run blocked at the reconnect dialog send its call once more.
    /// </summary>
    public void Retry()
    {
      State = xNetworkState.Again;
    }

    /// <summary>
    /// Empties the queue and returns to Idle; a Run still waiting on a response then ends without
    /// calling back.
    /// </summary>
    public void Disconnect()
    {
      State = xNetworkState.Idle;
      RequestQueue.Clear();

      if (WebRequest != null)
      {
        WebRequest.Dispose();
      }
    }
    #endregion

    #region Coroutine
    private void Update()
    {
      if (State == xNetworkState.Idle && WebRequest == null)
      {
        // Run sets State to Requesting on its first frame and clears WebRequest when it ends, so
        // only one request runs at a time, also while a Run that Disconnect dropped is ending.
        if (RequestQueue.Count > 0)
        {
          StartCoroutine(Run());
        }
      }
    }

    protected virtual void PreRequest(xRemoteMethod Method)
    {
      // Runs before every attempt, retries included, and marks the call as still in progress.
      Method.ResultCode = xResultCode.ERROR_REQUESTING;
    }

    private IEnumerator Run()
    {
      // Only the dequeue is guarded: an empty queue or a null entry ends the coroutine at once,
      // with State left as it was.
      try
      {
        LastMethod = RequestQueue.Dequeue();
        if (LastMethod == null)
        {
          yield break;
        }
      }
      catch
      {
        yield break;
      }

      switch (LastMethod.AuthType)
      {
        case 1:
          PacketCount = Random.Range(1, 1024);
          break;

        case 2:
          PacketCount++;
          break;
      }
      LastMethod.PKID = PacketCount;

      // ReqCount numbers attempts from 1. Each pass of the loop is one attempt: continue starts
      // another, and the break after the using block ends the loop.
      int ReqCount = 1;
      do
      {
        State = xNetworkState.Requesting;
        PreRequest(LastMethod);
        bool IsTimeout = false;

        #region Connect
        // Each attempt's request is disposed when that attempt ends, also when continue starts the
        // next one.
        using (WebRequest = LastMethod.WebRequest())
        {
          bool IsSuccess = false;
          string ErrorMessage = string.Empty;
          string ResponseMessage = string.Empty;

          RequestingTime = xTime.Now();
          // Waits one frame at a time until the request is done, reports an error or times out.
          // For example, with RequestTimeout 10 and a start at 100.0, the first frame at or after
          // 110.0 ends the wait.
          while (WebRequest != null && WebRequest.isDone == false && string.IsNullOrEmpty(WebRequest.error))
          {
            if ((xTime.Now() - RequestingTime) >= RequestTimeout)
            {
              IsTimeout = true;
              break;
            }
            yield return null;
          }

          // If Disconnect set State to Idle during the wait, the result is dropped without a
          // callback.
          if (State == xNetworkState.Requesting)
          {
            if (IsTimeout)
            {
              ErrorMessage = "timeout";
            }
            else
            {
              ErrorMessage = WebRequest.error;

              if (string.IsNullOrEmpty(ErrorMessage))
              {
                IsSuccess = true;
                ResponseMessage = WebRequest.text;
              }
            }

            if (IsSuccess)
            {
              LastMethod.OnRecv(ResponseMessage);
            }
            else
            {
              Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("NETWORK ERROR : ", xHTMLColor.Red) + ErrorMessage);

              // Retry 
              if (IsTimeout == false && ReqCount < AutoRetryCount)
              {
                yield return new WaitForSeconds(0.5f);
                // A Disconnect during the wait drops the call.
                if (State == xNetworkState.Idle) break;
                Log(xUnityTag.FontColor("Request Again = " + ReqCount, xHTMLColor.Yellow));
                ++ReqCount;
                continue;
              }
              else
              {
                if (ReconnectDlg != null)
                {
                  ReconnectDlg.Open();
                }

                if (IsTimeout)
                {
                  LastMethod.ResultCode = xResultCode.ERROR_TIMEOUT;
                }
                else
                {
                  LastMethod.ResultCode = xResultCode.ERROR_FAILED_CONECTION;
                }

                // The call hears of the failure before the dialog is answered, with ResultCode set
                // to timeout or to connection error.
                LastMethod.OnRecv();

                // Blocks the queue until the reconnect dialog sets State, to Again to retry or to
                // Idle to give up.
                while (State == xNetworkState.Requesting)
                {
                  // Wait until exit dialog
                  yield return new WaitForSeconds(0.2f);
                }

                // Again sends the call once more; setting ReqCount to AutoRetryCount makes a
                // second failure go straight back to the dialog. Any other state reaches the break
                // below.
                if (State == xNetworkState.Again)
                {
                  ReqCount = AutoRetryCount;
                  continue;
                }
              }
            }
          }
        }
        break;
        #endregion
      }
      while (true);

      // Clearing the request and returning to Idle lets Update start the next queued call on a
      // later frame.
      WebRequest = null;
      State = xNetworkState.Idle;
    }
    #endregion
  }
}
