/*
 * Game container view for headless runs: it creates a HeadlessGameContext, and its Show and Hide
 * do nothing.
 */
using strange.extensions.mediation.impl;
using Alsanor.Strange.Logging.Framework;
using Alsanor.Strange.Mediators;
using Alsanor.Strange.Mediators.Mocks;

namespace  Alsanor.Futurama
{
    public class HeadlessGameView : HeadlessContextView, IGameContainerView
    {
        public HeadlessGameView() {}
        
        protected override IHeadlessFuturamaContext CreateContext()
        {
            return new HeadlessGameContext(this);
        }

        public void Show() {
        }

        public void Hide() {
        }
    }
}
