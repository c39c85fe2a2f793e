/*
 * Unity view for the identity conflict screen: its setters only write label text, and its two
 * button handlers invoke delegates that IdentityConflictMediator assigns in WireUp and resets in
 * TearDown.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
	public class IdentityConflictView
		: WireableView, IIdentityConflictView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI infoLabel;
		public TextMeshProUGUI chooseCurrentLabel;
		public TextMeshProUGUI chooseNewLabel;

		public Action chooseCurrentId { get; set; }

		public Action chooseNewId { get; set; }

		public string titleText { set { titleLabel.text = value; } }

		public string infoText { set { infoLabel.text = value; } }

		public string chooseCurrentText { set { chooseCurrentLabel.text = value; } }

		public string chooseNewText { set { chooseNewLabel.text = value; } }

		public void OnChooseCurrentId()
		{
			// Invoked without a null check, so the delegate must be assigned before a button can
			// be pressed.
			chooseCurrentId ();
		}

		public void OnChooseNewId()
		{
			chooseNewId ();
		}
	}
}
