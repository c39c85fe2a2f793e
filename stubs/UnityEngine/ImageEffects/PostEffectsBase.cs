// Stand-in for UnityStandardAssets.ImageEffects.PostEffectsBase (Unity standard assets): there is no graphics device here, so no image effect is supported.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
        protected virtual void Start()
        {
        }

        protected bool CheckSupport(bool needDepth, RenderTextureFormat format)
        {
            return false;
        }

        protected Material CheckShaderAndCreateMaterial(Shader shader, Material materialToCreate)
        {
            if (shader == null)
            {
                return null;
            }
            if (materialToCreate != null && materialToCreate.shader == shader)
            {
                return materialToCreate;
            }
            return new Material(shader);
        }
    }
}
