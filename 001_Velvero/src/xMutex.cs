using System.Threading;

namespace Velvero
{
/// <summary>
/// Spin lock: WaitOne yields the thread until the flag clears, then sets it.
/// </summary>
public class xMutex
{
    #region Variables

    private bool Lock;

    #endregion





    #region Constructor Function

    public xMutex(bool initiallyOwned)
    {
        // Note that the flag is the inverse of initiallyOwned.
        Lock = !initiallyOwned;
    }

    #endregion





    #region Core Function

    public bool WaitOne()
    {
        // The flag is checked outside the lock, so two waiters can both see it clear and both
        // proceed.
        while(Lock == true)
        {
            Thread.Sleep(0);
        }
        lock(this)
        {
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
