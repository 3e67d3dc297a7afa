using System.Collections.Generic;

namespace CalviVel.VPCommon.Service
{
    /// <summary>
    /// A REST service call by name with its query arguments; the container holds the proxies
    /// (none is registered: the services are not in the repo).
    /// </summary>
    public interface IServiceProxy<T>
    {
        T Get(string name, Dictionary<string, string> arguments);
    }
}
