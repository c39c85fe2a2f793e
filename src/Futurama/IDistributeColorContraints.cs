/*
 * Checks a ContraintVO against color distribution rules: no combo, one super gem combo, minimum
 * match score and single match. RefreshCach refreshes the cached data.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IDistributeColorContraints
    {
        void RefreshCach();
        bool NoCombo(DistributeColorConstraints.ContraintVO vo);
        bool OneSuperGemCombo(DistributeColorConstraints.ContraintVO vo);
        bool MinMatchScore(DistributeColorConstraints.ContraintVO vo);
        bool SingleMatch(DistributeColorConstraints.ContraintVO vo);
    }
}
