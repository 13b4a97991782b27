/*
 * Passes initialisation on to the force item and shows a force with two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRIVEL.Deflection.UI
{
    public class DeflectionSetForceController : MonoBehaviour
    {
        public DeflectionSetForceItem SetForceItem;
        public Text ForceText;

        /// <summary>
        /// Range of the item's x value, which the view maps linearly onto its force range.
        /// </summary>
        public static float FORCE_MAX_X = 100f;
        public static float FORCE_MIN_X = -100f;

        public void Init(IDeflectionSetForceItemDelegate d)
        {
            SetForceItem.Init(d);
        }

        public void UpdateForceText(float f)
        {
            ForceText.text = f.ToString("F2");
        }
    }
}
