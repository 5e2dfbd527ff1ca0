using System.Threading;

namespace Velvero
{
/// <summary>
/// Spin lock: WaitOne yields the thread until the flag clears, then sets it.
/// </summary>
public class xMutex
{
    #region Variables

    // Volatile, so the spin in WaitOne reads the flag again on every pass.
    private volatile bool Lock;

    #endregion





    #region Constructor Function

    public xMutex(bool initiallyOwned)
    {
        Lock = initiallyOwned;
    }

    #endregion





    #region Core Function

    public bool WaitOne()
    {
        // The flag is checked again under the lock, so only one of several waiters that saw it
        // clear takes it; the others spin again.
        RETRY:
        while(Lock == true)
        {
            Thread.Sleep(0);
        }
        lock(this)
        {
            if(Lock == true) goto RETRY;
            Lock = true;
            // Always returns true.
            return Lock;
        }
    }

    public void ReleaseMutex()
    {
        lock(this)
        {
            Lock = false;
        }
    }

    #endregion
}
}
