/*
 * Context for a headless game. Its async init chain first binds the game's models, commands,
 * cross-context values, signals and mediators. It then runs the Init commands from round and
 * phases through board, neighbor map, items, colors, connections and companion, and InitGame comes
 * last. The sync init binds its signal without commands. The explicit interface property hands out
 * the base's protected command binder.
 */
using Alsanor.Strange.Mediators;
using strange.extensions.context.api;
using strange.extensions.command.impl;

namespace  Alsanor.Futurama
{
    public class HeadlessGameContext : FuturamaContext, IHeadlessFuturamaContext
    {
        public HeadlessGameContext(IContextView view) : base(view) {}

        strange.extensions.command.api.ICommandBinder IHeadlessFuturamaContext.commandBinder
        {
            get { return base.commandBinder; }
        }
        
        protected override void BindAsyncInitCommands()
        {
            // Binding steps come before the Init steps so that the Init commands can have the
            // bound models and signals injected; InitGame is last in the chain.
            BindAsyncInitContextSignal()
                .To<BindGameModels>()
                .To<BindGameCommands>()
                .To<BindCrossContextToGame>()
                .To<BindGameSignals>()
                .To<BindGameMediators>()                
                .To<InitRound>()
                .To<InitGamePhases>()
                .To<InitBoard>()
                .To<InitNeighborMap>()
                .To<InitAllBoardItems>()
                .To<InitRandomColors>()
                .To<InitConnections>() 
                .To<InitCompanion>()               
                .To<InitGame>();
        }

        protected override void BindSyncInitCommands()
        {
            BindSyncInitContextSignal();
        }
    }
}
