/*
 * Scrolling list of inbox rows: Init replaces the row data and rebuilds every cell. UpdateCell
 * then fills a MessageView from one group, and a row's selection comes back through
 * OnListItemSelected as the onSelected event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class InboxScrollView : UIList<MessageView>, InboxScrollViewSelectionTarget
	{
		public event System.Action<List<string>, string> onSelected = delegate {};

		public Sprite[] typeIcons;
		public Sprite[] buttonBackgrounds;

		private List<GroupedRequestsViewData> _viewData;

		private ImageCachingService _imageCachingService;

		void Awake()
		{
			// Finds the image cache on the object tagged "Services"; portraits cannot be loaded
			// without it.
			_imageCachingService = GameObject.FindGameObjectWithTag ("Services").GetComponent<ImageCachingService> ();
		}

		public void Init(List<GroupedRequestsViewData> data)
		{
			_viewData = data;
			OnCreateList ();
		}

		public void OnCreateList ()
		{
			ClearAllCells ();
			Refresh ();
		}

		public void OnListItemSelected (List<string> ids, string type)
		{
			onSelected (ids, type);
		}

		public override int NumberOfCells ()
		{
			return _viewData.Count;
		}

		public override void UpdateCell (int index, MessageView cell)
		{
			GroupedRequestsViewData data = _viewData [index];

			cell.description.text = data.description;
			cell.buttonLabel.text = data.buttonLabel;
			cell.buttonImage.sprite = GetButtonBackground (data.type);
			cell.type = data.type;
			cell.eventTarget = this;
			cell.typeIcon.sprite = GetTypeSprite (data.type);

			// Every request contributes its id to the row, even when there are more requests than
			// portrait slots.
			List<string> ids = new List<string> ();
			bool hasImage = false;
			int usedPortraits = 0;
			for (int i = 0, count = data.requests.Count; i < count; i++) {
				GroupedRequestsViewData.Request request = data.requests [i];
				ids.Add (request.id);
				if (i < cell.portraits.Length) {
					if (!string.IsNullOrEmpty (request.userPictureId)) {
						cell.portraits [i].sprite = _imageCachingService.GetImage (request.userPictureId);
						cell.portraits [i].gameObject.SetActive (true);
						hasImage = true;
					} else {
						cell.portraits [i].gameObject.SetActive (false);
					}
				}
				usedPortraits++;
			}
			// Clears portraits left over from an earlier use of this cell; when there are at least
			// as many requests as slots, nothing is cleared here.
			for (int i = usedPortraits; i < cell.portraits.Length; i++) {
				cell.portraits[i].gameObject.SetActive(false);
			}
			// The container two levels above the portraits is hidden when no request has a picture
			// id, as with command rows.
			cell.portraits[0].transform.parent.parent.gameObject.SetActive (hasImage);
			cell.ids = ids;
		}

		private Sprite GetTypeSprite (string type)
		{
			// Index 0 is the default icon, 1 is for sending or thanking for lives and 2 is for
			// asking. The send and thanks check comes first, so "fb_initiative_send_lives" gets
			// icon 1.
			Sprite result = typeIcons [0];
			if (type.Contains ("fb_")) {
				if (type.Contains ("thanks_for_lives") || type.Contains ("send_lives")) {
					result = typeIcons [1];
				} else if (type.Contains ("ask_for_lives")) {
					result = typeIcons [2];
				}
			}
			return result;
		}

		private Sprite GetButtonBackground (string type)
		{
			// Only Facebook ask-for-lives rows use the second button background; all others use
			// the first.
			Sprite result = buttonBackgrounds [0];
			if (type.Contains ("fb_")) {
				if (type.Contains ("ask_for_lives")) {
					result = buttonBackgrounds [1];
				}
			}
			return result;
		}
	}
}
