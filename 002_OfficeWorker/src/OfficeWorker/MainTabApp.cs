/*
 * Defines a disposable class whose Dispose has an empty body, so calling it does nothing.
 */
using System;

namespace OfficeWorker
{
    class MainTabApp : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
