/*
 * Holds a DeflectionView reference assigned in the scene.
 */
using UnityEngine;

namespace BRIRIVEL.Deflection.View
{
    public class DeflectionViewFinder : MonoBehaviour
    {
        public DeflectionView DeflectionView;
    }
}
