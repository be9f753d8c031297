/*
 * Switches the interactable flag of a Button on the same object, which must exist.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class MultipleButtonState : MonoBehaviour
	{
		public void Enabled()
		{
			GetComponent<Button>().interactable = true;
		}

		public void Disabled()
		{
			GetComponent<Button>().interactable = false;
		}
	}
}
