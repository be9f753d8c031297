/*
 * An empty marker component for one step within a tutorial page.
 */
using UnityEngine;

namespace MelsaVo
{
    public class TutorialStep : MonoBehaviour
    {
    }
}
