// Stand-in for Java.Lang.Object, the base of every Android object bound to .NET: here it only gives its
// subclasses Dispose.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
