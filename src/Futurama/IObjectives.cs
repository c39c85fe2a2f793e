/*
 * Unique Entitas objectives component: type and color winning conditions, IsObjective checks for
 * an item type or a color, a read-only all-fulfilled flag and a progress getter.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGenerator;
using Alsanor.Futurama.UI;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    [SingleEntity, Unique]
    public interface IObjectives
    {
        IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
        IList<ColorWinningCondition> colorWinningConditions { get; set; }
        bool IsObjective(ItemTypeId id);
        bool IsObjective(ColorId id);
        bool allObjectivesFullfilled { get; }

        IObjectiveProgress GetProgress();
    }
}
