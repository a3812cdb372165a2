// Stand-in: the namespaces that src imports and never calls into (DOTween, GameAnalytics setup,
// the ad and District SDKs, FingersGestures). An empty declaration each, so the usings resolve.
namespace DG.Tweening { }
namespace GameAnalyticsSDK.Setup { }
namespace BW.Ads { }
namespace District { }
namespace DigitalRubyShared { }
namespace UnityEngine.Purchasing.Security { }
