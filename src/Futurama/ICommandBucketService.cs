/*
 * Serves as an async key-value store of SbsCommandData. It lists and counts incomplete commands,
 * finds one by id, marks one as processed with a success flag, and offers Sync and an update
 * event.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;


namespace Alsanor.Futurama
{
    public interface ICommandBucketService : IAsyncService, IKeyValueStore
    {
        event System.Action onCommandsUpdate;
        
        int uncompletedCommandsCount { get; }

        List<SbsCommandData> GetIncompleteCommands();

        SbsCommandData GetCommandById(string id);

        void MarkAsProcessed(string id, bool success);
        
        void Sync();
    }
} //end namespace
