/*
 * Holds a message type and level that are read-only here; through this interface they change only
 * via Set, whose level defaults to 0, or via Reset.
 */
using Entitas;
using Alsanor.UnityFramework;
using UnityEngine;
using Alsanor.Futurama.UI;
using Alsanor.Utils;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public interface IGameMessage
    {
        GameMessageType type { get; }
        int messageLevel { get; }

        void Set(GameMessageType newType, int newMessageLevel = 0);
        void Reset();
    }
}
