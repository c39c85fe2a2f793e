/*
 * Runs an injected callback once the deltaTime values summed over SlowUpdateSignal ticks exceed
 * the injected delay. Execute subscribes and retains the command. On each tick shouldCancel is
 * checked before any time is added, and both cancelling and firing unsubscribe and release.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
  public class DelayedExecution : Command
  {
    [Inject]
    public float  delay { get; set; }
    [Inject]
    public Action  callback { get; set; }
    [Inject]
    public Func<bool>  shouldCancel { get; set; }
    [Inject]
    public SlowUpdateSignal slowUpdate { get; set; }

    private float _secondsPassed = 0f;

    public override void Execute()
    {
      slowUpdate.AddListener(OnUpdate);
      Retain(); // makes sure that the command survives the release after Execute()
    }

    protected void OnUpdate(float deltaTime)
    {
      if (shouldCancel())
      {
        Cleanup();
        return;
      }

      _secondsPassed += deltaTime;
      // The comparison is strict, so with a delay of 0 the callback fires on the first tick whose
      // deltaTime is positive.
      if (_secondsPassed > delay)
      {
        callback();
        Cleanup();
      }
    }

    private void Cleanup()
    {
      slowUpdate.RemoveListener(OnUpdate);
      Release();
    }
  }
}
