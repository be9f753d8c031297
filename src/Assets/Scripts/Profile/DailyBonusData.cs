/*
 * A serializable record of one daily bonus: its id, whether it was achieved, when it becomes
 * available and when it was received.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class DailyBonusData
	{
		[SerializeField] private int id;
		[SerializeField] private bool isAchieved;
		[SerializeField] private DateTime timeToAvailability;
		[SerializeField] private DateTime timeOfReceipt;

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		public bool IsAchieved
		{
			get { return isAchieved; }
			set { isAchieved = value; }
		}

		public DateTime TimeToAvailability
		{
			get { return timeToAvailability; }
			set { timeToAvailability = value; }
		}

		public DateTime TimeOfReceipt
		{
			get { return timeOfReceipt; }
			set { timeOfReceipt = value; }
		}

		/// <summary>
		/// The parameterless constructor leaves both times at default(DateTime).
		/// </summary>
		public DailyBonusData() { }

		/// <summary>
		/// Leaves TimeOfReceipt at default(DateTime); the four-argument overload chains here and
		/// then sets it.
		/// </summary>
		public DailyBonusData(int id, bool isAchieved, DateTime timeToAvailability)
		{
			Id = id;
			IsAchieved = isAchieved;
			TimeToAvailability = timeToAvailability;
		}

		public DailyBonusData(int id, bool isAchieved, DateTime timeToAvailability, DateTime timeOfReceipt) : this(id, isAchieved, timeToAvailability)
		{
			TimeOfReceipt = timeOfReceipt;
		}
	}
}
