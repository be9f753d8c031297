/*
 * Scrolls the ScrollRect on the same object by setting its content to the negated anchored
 * position of the target; a target at (100, -40) moves the content to (-100, 40).
 */
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class ScrollRectMover : MonoBehaviour
    {
        public void ScrollTo(RectTransform target)
        {
            GetComponent<ScrollRect>().content.anchoredPosition = -target.anchoredPosition;
        }
    }
}
