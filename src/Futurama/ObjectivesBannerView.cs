/*
 * A banner that shows either objective icons with a description or a boss character with a title.
 * The mediator sets the content first, then calls Refresh, which plays the IN animation and
 * updates the icons from the stored list. Hide plays the OUT animation once and passes onContinue
 * as the callback for when it ends. _isHiding is cleared again on the next Refresh.
 */
namespace Alsanor.Futurama {
    public class ObjectivesBannerView : BannerView, IObjectivesBannerView {
        public TMPro.TextMeshProUGUI objectivesDescription;
        public ObjectiveCollectionView objectiveIconsRoot;
        public CharacterComponent bossCharacterComponent;

        public event System.Action onContinue = () => { };
        public event System.Action onClick = () => { };

        System.Collections.Generic.IList<ObjectiveProgress> _objectives;
        bool _isHiding;

        public override void Refresh() {
            TriggerAnimation("IN", 0f);
            // _objectives holds the list from the last SetObjectives call; SetBossCharacter does
            // not change it.
            objectiveIconsRoot.UpdateProgressViews(_objectives, false);
            _isHiding = false;
        }

        public void OnClick() {
            onClick();
        }

        public void SetObjectives(System.Collections.Generic.List<ObjectiveProgress> objectives, string description) {
            // The boss object is hidden in objectives mode and shown in boss mode, so whichever
            // setter ran last decides which one is visible.
            bossCharacterComponent.gameObject.SetActive(false);
            objectivesDescription.text = description;
            _objectives = objectives;
        }

        public void SetBossCharacter(string name, string nameTranslation, string title) {
            bossCharacterComponent.gameObject.SetActive(true);
            bossCharacterComponent.SetCharacter(name, nameTranslation, "default_1", string.Empty, string.Empty);
            objectivesDescription.text = title;
            bossCharacterComponent.CenterSpriteVersionIfNoSpineCharacter();
            bossCharacterComponent.FixNeutralBoss();
        }

        public void Hide() {
            if (_isHiding) return;
            _isHiding = true;
            // Delegates are immutable, so this captures the handlers subscribed at this moment;
            // handlers added later are not called when this animation ends.
            var onHideDone = onContinue;
            TriggerAnimation("OUT", 0f, onHideDone);
        }
    }
}
