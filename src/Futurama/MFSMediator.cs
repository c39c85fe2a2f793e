/*
 * Mediates the friend-request screen. It localizes texts by request type, fills the friend list
 * from the Facebook service minus ignored users, and sends requests to the chosen friends. Both
 * sending and closing dispatch a screen event and then reset the shared request state in IMFS.
 */
namespace Alsanor.Futurama {

    public class MFSMediator : ManagedMediator<IMFSView> {
        private const string TYPE_ASK = "ask";
        private const string TYPE_SEND = "send";
        private const string TYPE_INVITE = "invite";

        [Inject]
        public IFacebookService facebook { get; set; }

        [Inject]
        public IImageCachingService imageCache { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IMFS mfs { get; set; }

        protected override void WireUp() {
            view.onSend += OnSend;
            view.onClose += OnClose;
        }

        protected override void TearDown() {
            view.onSend -= OnSend;
            view.onClose -= OnClose;
        }

        /// <summary>
        /// Keys are built from the request type. The button key uses the reduced type from
        /// GetButtonType, so the type must be set before the view refreshes.
        /// </summary>
        public override void RefreshView() {
            view.titleText = localizationService.GetText("ui_mfs_title_" + mfs.type);
            view.askText = localizationService.GetText("ui_mfs_button_" + GetButtonType(mfs.type));
            view.selectAllText = localizationService.GetText("button_selectall");
            UpdateItemList();
            view.Refresh();
        }

        /// <summary>
        /// Send is tested before invite, so a type containing both words gives send. A type
        /// containing neither gives ask; for example, "send_lives" gives ui_mfs_button_send.
        /// </summary>
        private string GetButtonType(string type) {
            string buttonType;
            if (type.Contains(TYPE_SEND)) {
                buttonType = TYPE_SEND;
            } else if (type.Contains(TYPE_INVITE)) {
                buttonType = TYPE_INVITE;
            } else {
                buttonType = TYPE_ASK;
            }

            return buttonType;
        }

        private void UpdateItemList() {

            // Friends already asked recently are held back for a block time that depends on the
            // request type.
            var users = facebook.mfsService.GetUserList(mfs.type, GetRequestBlockTime(mfs.type), mfs.includeUsersPlayingGame);

            foreach (var user in mfs.ignoreUsers) {
                users.Remove(user);
                Log.Debug("MFS MEDIATOR : REMOVING FRIEND " + user.name);
            }

            view.friends = users;
        }

        /// <summary>
        /// Types containing "boost" use the social block duration; all others use the lives
        /// duration.
        /// </summary>
        private int GetRequestBlockTime(string requestType) {
            int time = settings.requestBlockDurationLives;
            if (requestType.Contains("boost")) {
                time = settings.requestBlockDurationSocial;
            }

            return time;
        }

        /// <summary>
        /// The message text is formatted with the number 1. The state is reset only after the
        /// RequestsSent event has been dispatched.
        /// </summary>
        private void OnSend(System.Collections.Generic.List<string> selectedFriends) {
            string title = localizationService.GetText("fb_request_title_" + mfs.type);
            string message = localizationService.GetText("fb_request_message_" + mfs.type, 1);

            facebook.mfsService.SendRequests(mfs.type, selectedFriends, title, message, mfs.parameters);

            managedViewEvent.Dispatch(_screenId + "!RequestsSent");

            mfs.Reset();

        }

        private void OnClose() {
            audioService.Play(AudioId.NegativeButton);
            managedViewEvent.Dispatch(_screenId + "!Close");
            mfs.Reset();
        }

        protected override void OnBackButtonPressed() {
            IfAcceptingInput(() => OnClose());
        }

    }
}
