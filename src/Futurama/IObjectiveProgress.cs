/*
 * Collected and required amounts, both settable, beside a read-only progress float.
 */
using Entitas;
using Entitas.CodeGenerator;
using Alsanor.Futurama.UI;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public interface IObjectiveProgress
    {
        int amountCollected { get; set; }
        int amountRequired { get; set; }
        float progress { get; }
    }
}
