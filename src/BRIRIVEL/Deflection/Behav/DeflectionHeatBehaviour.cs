/*
 * Moves a temperature from a start value toward a target along an exponential curve and reports
 * each value to a delegate. StartHeat sets the start, target, start time, direction and
 * coefficient, and reports the start value at once. FixedUpdate then recomputes the value from the
 * scaled time since StartTime.
 */
using System;
using BRIRIVEL.Deflection.UI;
using UnityEngine;

namespace BRIRIVEL.Deflection.Behav
{
    public class DeflectionHeatBehaviour : MonoBehaviour
    {
        public float StartHeatDegree;
        public float NowHeatDegree;
        public float TargetHeatDegree;
        public bool IsHeatUp;
        public float StartTime;
        public bool IsNeedHeatUpdate;
        private int m_NowHeatFrame;

        [Space]
        public float Coefficient;
        private readonly int HEAT_UPDATE_FLAME = 6;
        private readonly float UP_COEFFICIENT = 5f;
        private readonly float DOWN_COEFFICIENT = 7.2f;

        [SerializeField]
        private int m_TimeSpeed = 1;

        private readonly float HEAT_OFFSET_TOLERANCE;

        private IDeflectionInteractItemDelegate m_Delegate;

        public void Init(IDeflectionInteractItemDelegate d, float startHeatDegree, float targetHeatDegree)
        {
            m_Delegate = d;
            StartHeat(startHeatDegree, targetHeatDegree);
        }

        public void StartHeat(float startHeatDegree, float targetHeatDegree)
        {
            BRIRIVELDebug.Log($"StartHeat from {startHeatDegree} to {targetHeatDegree}");
            NowHeatDegree = startHeatDegree;
            StartHeatDegree = startHeatDegree;
            TargetHeatDegree = targetHeatDegree;
            StartTime = Time.time;
            IsNeedHeatUpdate = true;
            // Equal start and target count as rising.
            IsHeatUp = TargetHeatDegree >= StartHeatDegree;
            Coefficient = IsHeatUp ? UP_COEFFICIENT : DOWN_COEFFICIENT;

            m_Delegate?.UpdateHeatDegree(NowHeatDegree);
        }

        public void StartHeat(float targetHeatDegree)
        {
            // Restarts from the current value, so a new target set part-way continues from the
            // present temperature.
            StartHeat(NowHeatDegree, targetHeatDegree);
        }

        private void FixedUpdate()
        {
            if (!IsNeedHeatUpdate)
            {
                return;
            }

            m_NowHeatFrame++;
            // Recomputes only on every sixth fixed step.
            if (m_NowHeatFrame < HEAT_UPDATE_FLAME)
            {
                return;
            }

            m_NowHeatFrame = 0;
            var deltaTime = Time.time - StartTime;
            // The whole elapsed time is scaled, so toggling the speed makes the value jump along
            // the curve.
            deltaTime *= m_TimeSpeed;
            if (IsHeatUp)
            {
                var v = TargetHeatDegree - StartHeatDegree;
                // Start 20, target 70, coefficient 5, scaled elapsed time 250: exp(-250/250) ≈
                // 0.368, so the value is 20 + 50 × 0.632 ≈ 51.6; a larger gap stretches the time
                // scale in proportion.
                NowHeatDegree = StartHeatDegree + (v * (1 - (float)Math.Exp(-deltaTime / (Coefficient * v))));
            }
            else
            {
                var v = StartHeatDegree - TargetHeatDegree;
                // Falling uses 7.2: from 70 to 20, an elapsed time of 360 gives 20 + 50 × exp(-1)
                // ≈ 38.4.
                NowHeatDegree = TargetHeatDegree + (v * (float)Math.Exp(-deltaTime / (Coefficient * v)));
            }

            m_Delegate?.UpdateHeatDegree(NowHeatDegree);
        }

        public void HandleSpeedClick()
        {
            m_TimeSpeed = m_TimeSpeed == 1 ? 10 : 1;
        }
    }
}
