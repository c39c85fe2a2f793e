/*
 * Context view that carries an IHeadlessFuturamaContext and declares Awake as a public member, so
 * other code can call it directly.
 */
using UnityEngine;
using Alsanor.Futurama.UI;
using Alsanor.UnityFramework;

namespace Alsanor.Futurama
{
    public interface IHeadlessContextView : IContextView, Alsanor.Strange.Mediators.IMediatableView
    {
        IHeadlessFuturamaContext context { get; }
        void Awake();
    }
}
