/*
 * StrangeIoC signal that passes a single Combo to its listeners.
 */
using strange.extensions.signal.impl;
using ObjectiveScorers;

namespace Alsanor.Futurama
{
    public class ScoreComboSignal : Signal<Combo> { }
}
