/*
 * Declares a class whose only constructor has an empty body.
 */
using Com.OneSignal.Abstractions;
using Com.OneSignal;
using SelleBex.NetOps;
using Plugin.Connectivity;

namespace SelleBex
{
    public class ServiceManager
    {
        public ServiceManager()
        {



        }

    }
}
