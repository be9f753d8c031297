/*
 * A serializable pair of an id and an achieved flag, used in ProfileData's lists for skills,
 * items, shown dialogs and tutorial pages.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class AchievedObject
	{
		[SerializeField] private int id;
		[SerializeField] private bool achieved;

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		public bool Achieved
		{
			get { return achieved; }
			set { achieved = value; }
		}

		public AchievedObject() { }

		public AchievedObject(int id, bool achieved)
		{
			Id = id;
			Achieved = achieved;
		}
	}
}
