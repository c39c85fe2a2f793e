/*
 * Shows one reward. Init activates the container that matches the reward and its subtype, and
 * gives every container's images either the normal or the locked material. It also fills the
 * amount label for currency rewards or the time label for unlimited-lives rewards.
 */
namespace Alsanor.Futurama
{
  using System;
  using System.Collections.Generic;
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;
  using static Collection;

  public class CollectionRewardView : MonoBehaviour 
  {
    /// <summary>
    /// Inspector entry pairing a container with a reward type; only the subtype field relevant to
    /// that type is compared.
    /// </summary>
    [Serializable]
    public class RewardContainer
    {
      public Reward.Type type;
      public BoostType boostType;
      public Card.Tier rarity;
      public ShipId shipSkin;
      public GameObject container;
    }

    public TextMeshProUGUI amountLabel;
    public TextMeshProUGUI timeLabel;

    public RewardContainer[] rewardContainers;

    public Material lockedMaterial;

    public void Init(Reward reward, bool isActive, string amountText)
    {
      foreach (RewardContainer rewardContainer in rewardContainers)
      {
        // Boosts, Card and Ship rewards also need a matching boost type, tier or ship. Other types
        // match on type alone, so every container of that type is shown.
        bool isRightContainer = rewardContainer.type == reward.type;

        if (reward.type == Reward.Type.Boosts)
        {
          isRightContainer &= (rewardContainer.boostType == reward.boostType);
        }
        else if (reward.type == Reward.Type.Card)
        {
          isRightContainer &= (rewardContainer.rarity == reward.cardTier);
        } else if(reward.type == Reward.Type.Ship)
        {
          isRightContainer &= (rewardContainer.shipSkin == reward.shipId);
        }

        rewardContainer.container.SetActive(isRightContainer);
        // Applies to hidden containers as well, so every image agrees with isActive.
        SetRewardActive(ref rewardContainer.container, isActive);
      }

      amountLabel.gameObject.SetActive(reward.type == Reward.Type.Currency);
      amountLabel.text = amountText;

      timeLabel.gameObject.SetActive(reward.type == Reward.Type.UnlimitedLives);
      timeLabel.text = amountText;
    }

    /// <summary>
    /// Changes only the materials, not which container is visible.
    /// </summary>
    public void SetRewardActive(bool isActive)
    {
      foreach (RewardContainer rewardContainer in rewardContainers)
      {
        SetRewardActive (ref rewardContainer.container, isActive);
      }
    }

    private void SetRewardActive(ref GameObject rewardContainer, bool isActive)
    {
      var images = new System.Collections.Generic.List<Image>(rewardContainer.GetComponentsInChildren<Image>());
      // A null material makes each Image fall back to its default material.
      images.ForEach((o) => o.material = isActive ? null : lockedMaterial);
    }
  }
}
