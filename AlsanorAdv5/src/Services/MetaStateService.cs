/*
 * Exposes the timestamps of the MetaState given to Init and lets the last consent time be updated.
 * Every method reads the stored state, so Init must run first.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public class MetaStateService
  {
    [Inject] public IScheduler Scheduler { private get; set; }

    private MetaState meta;

    public void Init(MetaState meta)
    {
      this.meta = meta;
    }

    public long LastModifiedTimestamp()
    {
      return DateTimeExtension.ToUnixTimestamp(meta.LastModified);
    }

    public DateTime LastModifiedTime()
    {
      return meta.LastModified;
    }

    public DateTime CreatedTimestamp()
    {
      return meta.UserCreated;
    }

    public DateTime LastSessionStart()
    {
      return meta.LastSessionStart;
    }

    public DateTime GetLastConsent()
    {
      return meta.LastConsent;
    }

    public void SetLastConsent(DateTime lastConsent)
    {
      meta.LastConsent = lastConsent;
    }

    public int DaysSinceInstall()
    {
      // Counts whole days only, by the injected scheduler's UTC clock: 47 hours after creation
      // gives 1.
      return (Scheduler.UtcNow - meta.UserCreated).Days;
    }
  }
}
