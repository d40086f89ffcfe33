/*
 * Event messages that are read-only outside the class and built through three factories that each
 * fix the type; only Failed sets Error.
 */
namespace JalvoTra.AdMob
{
  public class AdMobEvent
  {
    public static AdMobEvent Opened()
    {
      return new AdMobEvent { EventType = AdMobEventType.AdOpened  };
    }

    public static AdMobEvent Closed()
    {
      return new AdMobEvent { EventType = AdMobEventType.AdClosed };
    }

    public static AdMobEvent Failed(string errorMessage)
    {
      return new AdMobEvent {EventType = AdMobEventType.AdFailed, Error = errorMessage};
    }

    public AdMobEventType EventType { get; private set; }

    /// <summary>
    /// A string describing the error
    /// </summary>
    public string Error { get; private set; }
  }
}
