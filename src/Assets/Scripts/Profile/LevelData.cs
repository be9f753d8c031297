/*
 * The serializable saved state of one map level: its id, the stars earned, and three flags for
 * open, available and passed.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class LevelData
	{
		[SerializeField] private int id;
		[SerializeField] private int starsCount;
		/// <summary>
		/// The three flags are stored independently; nothing here keeps them consistent with each
		/// other or with starsCount.
		/// </summary>
		[SerializeField] private bool isOpen;
		[SerializeField] private bool isAvailable;
		[SerializeField] private bool isPassed;

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		public int StarsCount
		{
			get { return starsCount; }
			set { starsCount = value; }
		}

		public bool IsOpen
		{
			get { return isOpen; }
			set { isOpen = value; }
		}

		public bool IsAvailable
		{
			get { return isAvailable; }
			set { isAvailable = value; }
		}

		public bool IsPassed
		{
			get { return isPassed; }
			set { isPassed = value; }
		}

		public LevelData() { }

		public LevelData(int id, int starsCount, bool isOpen, bool isAvailable, bool isPassed)
		{
			Id = id;
			StarsCount = starsCount;
			IsOpen = isOpen;
			IsAvailable = isAvailable;
			IsPassed = isPassed;
		}
	}
}
