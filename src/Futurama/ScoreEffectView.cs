/*
 * Shows a score number in a text mesh and optionally tints it from the init options.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class ScoreEffectView : EffectView
    {
        public TMPro.TextMeshPro textMesh;

        public override void Init(IDictionary<string, object> options)
        {
            // The score must be stored as a boxed int; any other boxed type fails the cast.
            textMesh.text = ((int)options["score"]).ToString();
            if (options.ContainsKey("color"))
            {
                textMesh.color = (UnityEngine.Color)options["color"];
            }
        }
    }
}
