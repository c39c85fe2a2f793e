/*
 * Signal passing a ReturnValue holder for a list of ObjectiveProgress.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class GetObjectiveProgressSignal
            : Signal<ReturnValue<List<ObjectiveProgress>>> { }
}
