// Stand-in for the JulMar.Atapi TAPI library, which is not served here and needs Windows TAPI.
// There is no TAPI on this machine, so the manager lists no provider.
using System;
using System.Collections.Generic;

namespace JulMar.Atapi
{
    public class TapiProvider
    {
        public string Name { get; internal set; } = "";
    }

    public class TapiManager : IDisposable
    {
        private readonly List<TapiProvider> mProviders = new List<TapiProvider>();

        public TapiManager(string appName)
        {
        }

        public bool Initialize()
        {
            return true;
        }

        public TapiProvider[] Providers
        {
            get { return mProviders.ToArray(); }
        }

        public void Dispose()
        {
        }
    }
}
