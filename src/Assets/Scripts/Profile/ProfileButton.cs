/*
 * One profile slot in the profiles list. Initialize binds a profile, shows its name, shows the
 * current marker only for the current profile, and makes the slot visible; selecting asks
 * ProfilesController to switch to the profile by its name.
 */
using TMPro;
using UnityEngine;

namespace MelsaVo
{
    public class ProfileButton : MonoBehaviour
	{
		[SerializeField] private TMP_Text nameText;
		[SerializeField] private GameObject currentProfileObject;

		private Profile profile;

		public TMP_Text NameText
		{
			get { return nameText; }
			set { nameText = value; }
		}

		public GameObject CurrentProfileObject
		{
			get { return currentProfileObject; }
			set { currentProfileObject = value; }
		}

		public void Initialize(Profile profile)
		{
			this.profile = profile;
			NameText.text = profile.ProfileData.Name;
			CurrentProfileObject.SetActive(profile == ProfilesController.Instance.CurrentProfile);
			gameObject.SetActive(true);
		}

		public void Deinitialize()
		{
			profile = null;
			gameObject.SetActive(false);
		}

		public void RequestSelectProfile()
		{
			// Needs Initialize to have run first; after Deinitialize, profile is null and this
			// call throws.
			ProfilesController.Instance.SelectProfile(profile.ProfileData.Name);
		}
	}
}
