/*
 * Shows or hides DebugView on each click, reading its current state from activeInHierarchy.
 */
using UnityEngine;
namespace BRIRIVEL.Diffraction.UI
{
    public class BRIRIVELDebugBehaviour : MonoBehaviour
    {
        public GameObject DebugView;

        public void HandleDebugBtnClick()
        {
            DebugView.SetActive(!DebugView.activeInHierarchy);
        }
    }
}
