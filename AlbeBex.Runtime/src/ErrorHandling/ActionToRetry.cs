/*
 * Declares the callback that the retry helpers invoke with a caller-supplied state object.
 */
namespace AlbeBex.Runtime.Code.ErrorHandling
{
    public delegate object ActionToRetry(object userState);
}
