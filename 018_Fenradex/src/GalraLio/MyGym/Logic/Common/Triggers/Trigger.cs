/*
 * Base for configurable conditions. Prepare injects dependencies and then subscribes; a subclass
 * calls Activate to set HasTriggered and raise Triggered; Dispose clears the flag and
 * unsubscribes. The generic form lets a trigger copy progress from triggers of its own type found
 * in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using strange.extensions.injector.api;

namespace GalraLio.MyGym.Logic.Common.Triggers
{
  [JsonObject(MemberSerialization.OptIn)]
  public abstract class Trigger
  {
    public abstract void Check();

    /// <summary>
    /// Starts with an empty handler so Activate can raise the event when nothing has subscribed.
    /// </summary>
    public event Action Triggered = delegate{};
    public bool HasTriggered { get; private set; }

    public void Prepare(IInjectionBinder binder)
    {
      binder.injector.Inject(this);
      Subscribe();
    }

    protected void Activate()
    {
      HasTriggered = true;
      Triggered();
    }

    public void Dispose()
    {
      HasTriggered = false;
      Unsubscribe();
    }
    
    // Clear subscriptions
    public void Reset() => Triggered = delegate { };

    public virtual void ImportProgressFrom(List<Trigger> triggers) { }
    protected virtual void Subscribe()   { }
    protected virtual void Unsubscribe() { }
  }

  public abstract class Trigger<T> : Trigger where T : Trigger<T>
  {
    protected abstract void ImportProgressFrom(T trigger);

    public override void ImportProgressFrom(List<Trigger> triggers)
    {
      if (triggers == null)
      {
        return;
      }

      foreach (var trigger in triggers.OfType<T>())
      {
        ImportProgressFrom(trigger);
      }
    }
  }
}
