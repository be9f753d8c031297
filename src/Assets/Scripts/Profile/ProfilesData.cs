/*
 * A serializable index of all profiles: the list of their names and the name of the current one,
 * which defaults to an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class ProfilesData
	{
		[SerializeField] private List<string> profilesNames = new List<string>();
		[SerializeField] private string currentProfileName = string.Empty;

		public List<string> ProfilesNames
		{
			get { return profilesNames; }
			set { profilesNames = value; }
		}

		public string CurrentProfileName
		{
			get { return currentProfileName; }
			set { currentProfileName = value; }
		}
	}
}
