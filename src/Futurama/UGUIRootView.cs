/*
 * Root view that tags itself as UGUI before the base class collects its prefab views.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class UGUIRootView : UIRootViewBase
    {
        protected override void Awake()
        {
            rootType = UIScreenTypeId.UGUI;
            base.Awake();
        }
    }
}
