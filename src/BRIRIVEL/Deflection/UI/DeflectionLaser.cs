/*
 * Keeps the laser source jittering. Each shake tween gets a random vibrato from 1 to 4 and redraws
 * the laser path on every step without counting as a user move. When a shake completes, the source
 * goes back to its original position and the next shake starts, so the loop continues while
 * UseShake is true at each restart.
 */
using DG.Tweening;
using UnityEngine;

namespace BRIRIVEL.Deflection.UI
{
    public class DeflectionLaser : MonoBehaviour
    {
        [Header("shake")]
        public float ShakeDuration = 5f;
        public float ShakeStrength = 10f;
        public int ShakeVibrato = 1;
        public bool UseShake = true;

        public RectTransform LaserRect;
        public IDeflectionInteractItemDelegate m_Delegate;

        private Vector2 m_OriPos;

        public void Init(IDeflectionInteractItemDelegate d)
        {
            m_Delegate = d;
            m_OriPos = LaserRect.anchoredPosition;
            RandomShake();
        }

        private void RandomShake()
        {
            if (!UseShake)
            {
                return;
            }
            ShakeVibrato = Random.Range(1, 5);
            LaserRect.DOShakeAnchorPos(ShakeDuration, ShakeStrength, ShakeVibrato)
                .OnUpdate(() =>
                {
                    m_Delegate?.UpdateTransform(false);
                })
                .OnComplete(() =>
                {
                    LaserRect.anchoredPosition = m_OriPos;
                    RandomShake();
                });
        }
    }
}
