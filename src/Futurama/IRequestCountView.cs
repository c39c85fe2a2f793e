/*
 * Mediated view that receives a request count as an int.
 */
using Alsanor.Futurama.UI;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public interface IRequestCountView : Alsanor.Strange.Mediators.IMediatableView
    {
        void SetRequestCount(int count);
    }
}
