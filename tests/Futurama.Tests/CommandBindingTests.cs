/*
 * Checks DelayedExecutionSignal: a callback runs once after its delay, and a callback whose
 * predicate returns true never runs.
 */
using Alsanor.Solvovio;
using Xunit;

namespace Futurama.Tests
{
    public class CommandBindingTests
    {
        [Fact]
        public void DelayedExecutionRunsItsCallbackOnceTheDelayHasPassedUnlessCancelled()
        {
            var host = Game.Start();
            var delayedExecution = host.app.GetInstance<DelayedExecutionSignal>();
            int calls = 0, cancelledCalls = 0;
            delayedExecution.Dispatch(0.5f, () => calls++, () => false);
            delayedExecution.Dispatch(0.5f, () => cancelledCalls++, () => true);

            // A slow update comes about every 0.23 s of frames.
            host.Frames(9);
            // At 9 frames the 0.5 s delay has not passed; by 24 frames it has. The 30 frames after
            // that add no second call.
            Assert.Equal(0, calls);
            host.Frames(15);
            Assert.Equal(1, calls);
            host.Frames(30);
            Assert.Equal(1, calls);
            Assert.Equal(0, cancelledCalls);
        }
    }
}
