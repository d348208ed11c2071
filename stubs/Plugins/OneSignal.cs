// Stand-in for Com.OneSignal, the push service, which is not rebuilt: StartInit/EndInit do nothing, and
// IdsAvailable hands the callback this install's id at once, so the code after it runs.
using System;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal.Abstractions
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public interface IOneSignal
    {
        Builder StartInit(string appID);
        void IdsAvailable(IdsAvailableCallback idsAvailable);
    }

    public class Builder
    {
        public void EndInit()
        {
        }
    }
}

namespace Com.OneSignal
{
    public static class OneSignal
    {
        public static IOneSignal Current { get; } = new PushService();

        class PushService : IOneSignal
        {
            readonly string playerId = Guid.NewGuid().ToString();

            public Builder StartInit(string appID) => new Builder();

            public void IdsAvailable(IdsAvailableCallback idsAvailable) => idsAvailable(playerId, null);
        }
    }
}
