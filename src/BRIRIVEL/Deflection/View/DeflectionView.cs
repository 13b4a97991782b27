/*
 * Connects the experiment's UI pieces to a NanoBeamInterface beam model. The positions of the
 * laser source, mirror and PSD are traced into a laser path. The mirror's reflection meets the
 * beam line at y 0, and that distance becomes the load position given to the model. The model's
 * bend and angle then deflect the ray onto the PSD, where the result spot is placed. Type picks
 * the model call: A and B use a point load, C uses a two-layer heat case driven by temperature
 * changes, and D uses a distributed load from a chosen sample; A also feeds elapsed time every
 * frame.
 */
using System;
using System.Collections.Generic;
using Z.UI.Extension;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

using BRIRIVEL.Deflection.Controller;
using BRIRIVEL.Deflection.UI;
using BRIRIVEL.Deflection.Behav;
using BRIRIVEL.Deflection.Manager;

namespace BRIRIVEL.Deflection.View
{
    public class DeflectionView : MonoBehaviour, IDeflectionView,
        IDeflectionInteractItemDelegate,
        IDeflectionSettingViewDelegate,
        IDeflectionSetForceItemDelegate,
        IDeflectionLiquidViewDelegate
    {
        [SerializeField]
        private RectTransform m_ControlRect;
        [Space]
        [SerializeField]
        private UILineRenderer m_LaserLine;
        /// <summary>
        /// Laser path in order: source, mirror, point on the beam or edge of the screen, then the
        /// PSD hit or a point 500 units out.
        /// </summary>
        [SerializeField]
        private List<Vector2> m_LaserPoints;
        [SerializeField]
        private DeflectionLaser m_Laser;
        [SerializeField]
        private DeflectionInteractItem m_MirrorItem;
        [SerializeField]
        private DeflectionInteractItem m_PSDItem;

        [Header("result")]
        [SerializeField]
        private RectTransform m_SpotRect;

        [Header("force")]
        public DeflectionSetForceController SetForceController;
        [SerializeField]
        private float m_MinSetForce;
        [SerializeField]
        private float m_MaxSetForce = 5.0f;

        [Header("degree")]
        public DeflectionTemperatureController TemperatureController;
        public DeflectionHeatBehaviour HeatBehaviour;
        public DeflectionDegreeKnob DegreeKnob;

        public DeflectionDebugView DebugView;

        [Header("type")]
        public DeflectionType Type;
        public GameObject[] TypeObjs;
        public DeflectionSettingView SettingView;

        [Header("1c")]
        public DeflectionSampleView SampleView;

        private IDeflectionController m_DController;

        [SerializeField, Space]
        private float m_BeamAngle;
        [SerializeField]
        private float m_BeamDisp;
        private float m_BeamForce;
        /// <summary>
        /// Distance of the beam reflection point from the origin along y 0, in anchored units; the
        /// heat case also uses it as the load position.
        /// </summary>
        [SerializeField]
        private float m_BeamPoint;

        [SerializeField]
        private double m_SampleDensity;
        [SerializeField]
        private double m_SampleAdhesionThickness;
        [SerializeField, Space]
        private double m_SampleDensityRatio = 0.7;
        private double m_CacheSampleDensityRatio = 0.7;
        [SerializeField]
        private double[] m_SampleDensityArray = new double[3];
        private double[] m_SampleAdhesionThicknessArray = new double[3];
        [Space]
        public double[] Result;

        private bool m_IsOn = false;

        private nano_beam_core.NanoBeamInterface m_NanoBeamInterface;

        private Vector2[] m_InitLaserPoint = new Vector2[] { Vector2.zero };

        [Header("debug")]
        public Text DebugPText;
        public Text DebugAText;
        public Text DebugDText;

        /// <summary>
        /// Farthest distance the end of the path may be from the anchored origin for the spot to be
        /// shown.
        /// </summary>
        private float MAX_PSD_DISTANCE = 167.58f;

        private bool m_IsInit;
        /// <summary>
        /// Seconds accumulated for type A; user moves and experiment toggles reset it.
        /// </summary>
        public double DeltaT;

        public void HandleDeltaReset()
        {
            DeltaT = 0;
        }

        private void Update()
        {
            // m_IsInit is set only at the end of Init, so nothing reaches the model before Init
            // has finished.
            if (!m_IsInit)
            {
                return;
            }
            if (Type != DeflectionType.A)
            {
                return;
            }
            DeltaT += Time.deltaTime;
            m_NanoBeamInterface.update_point_delta_T(DeltaT);
        }

        public void Init(IDeflectionController d, float lastDegree, float lastValue, DeflectionType type)
        {
            Type = type;
            // TypeObjs holds the objects for B, C and D in that order; A shows none of them.
            switch (type)
            {
                case DeflectionType.B:
                    TypeObjs[0].SetActive(true);
                    break;
                case DeflectionType.C:
                    TypeObjs[1].SetActive(true);
                    break;
                case DeflectionType.D:
                    TypeObjs[2].SetActive(true);
                    break;
            }

            SettingView.Init(this);

            m_NanoBeamInterface = new nano_beam_core.NanoBeamInterface();
            // Configures the model from the stored parameters before any item or the laser can
            // start a calculation.
            UpdateNano();

            m_DController = d;
            m_DController.OnExperimentIsOn += HandleExperimentIsOn;
            m_DController.OnHeatDegreeChange += HandleHeatDegreeChange;

            // Items load their saved transforms without notifying, so nothing is redrawn or saved
            // until the laser's shake tween starts updating.
            m_MirrorItem.Init(this, DeflectionDefaultManager.Instance.GetMirrorTransform());
            m_PSDItem.Init(this, DeflectionDefaultManager.Instance.GetPSDTransform());
            SetForceController.Init(this);
            // The saved heat value is a target of 0..100 divided by 1000.
            TemperatureController.Init(this, lastValue * 1000);
            DegreeKnob.Init(this);
            DegreeKnob.UpdateValue(lastValue);
            m_Laser.Init(this);
            SampleView.Init(this);

            // Starts heating from the last current degree toward the degree of the saved heat
            // value.
            HeatBehaviour.Init(this, lastDegree, DeflectionController.HeatValueToDegree(lastValue));
            m_IsInit = true;
        }

        public void OnExperimentBtnClick()
        {
            m_DController.OnExperimentBtnClick();
        }

        private void UpdateResult(double[] r)
        {
            Result = r;
            // Result[0] is shown as e3nm after dividing by 1000; dividing also by ExperimentRatio
            // gives the beam drop in anchored units, so 5000 becomes a drop of 5 /
            // ExperimentRatio.
            m_BeamDisp = (float)Result[0] / (1000 * DeflectionApplication.ExperimentRatio);
            // Stored with its sign reversed; CalculatePoints uses it for the bent beam line.
            m_BeamAngle = -(float)Result[1];

            DebugDText.text = string.Format("彎曲量 (e3nm) : {0}", Result[0] / 1000);
            DebugAText.text = string.Format("彎曲角度 : {0}", m_BeamAngle);
            DebugView.AddDot((float)(Result[0] / 1000));
        }

        #region Interactable Item Delegate

        /// <summary>
        /// Called for every item move and every laser shake step; only user moves reset DeltaT.
        /// </summary>
        void IDeflectionInteractItemDelegate.UpdateTransform(bool isUser)
        {
            UpdateLaser();
            SaveTransform();
            if (isUser)
            {
                HandleDeltaReset();
            }
        }

        void IDeflectionInteractItemDelegate.UpdateTargetHeatDegree(float v)
        {
            // v is the knob's heat value: the controller stores it, and the curve starts toward
            // its degree from the current temperature.
            var d = DeflectionController.HeatValueToDegree(v);
            m_DController.UpdateHeatValue(v);
            HeatBehaviour.StartHeat(d);
            BRIRIVELDebug.Log($"Update heat degree, now target degree is {d}");
        }

        void IDeflectionInteractItemDelegate.UpdateHeatDegree(float d)
        {
            // Forwards each temperature that the heat curve computes to the controller.
            m_DController.UpdateHeatDegree(d);
        }

        #endregion

        private void HandleExperimentIsOn(bool isOn)
        {
            m_IsOn = isOn;
            // Clears the plotted points and restarts the time count on every toggle; UpdateLaser
            // collapses the path to a single point when the experiment is off.
            DebugView.Clear();
            UpdateLaser();
            HandleDeltaReset();
        }

        private void HandleHeatDegreeChange(float d)
        {
            if (Type != DeflectionType.C)
            {
                return;
            }
            // Celsius plus 273 gives kelvin, so 25 becomes 298; the position is the last one
            // CalculatePoints found.
            UpdateResult(m_NanoBeamInterface.update_new_two_layers(m_BeamPoint * 100 * 1000, d + 273));
            TemperatureController.UpdateDegreeText(d);
            DegreeKnob.UpdateNowDegreeText(d);
            UpdateLaser();
        }

        private void SaveTransform()
        {
            var mData = m_MirrorItem.GetTransform();
            var pData = m_PSDItem.GetTransform();
            DeflectionDefaultManager.Instance.UpdateTransform(mData, pData);
        }

        private void UpdateLaser()
        {
            if (m_IsOn)
            {
                CalculatePoints();
                m_LaserLine.Points = m_LaserPoints.ToArray();
            }
            else
            {
                m_LaserLine.Points = m_InitLaserPoint;
                HideSpotRect();
            }
            // Marks the line renderer for rebuild so the new points are drawn.
            m_LaserLine.SetAllDirty();
        }

        private void CalculatePoints()
        {
            m_LaserPoints = new List<Vector2>
            {
                m_Laser.LaserRect.anchoredPosition,
                m_MirrorItem.TargetRect.anchoredPosition,
            };

            var angle = m_MirrorItem.RotateRect.GetEulerAngleZ();

            // A mirror at 0 or 90 degrees skips the reflection maths and sends the ray
            // horizontally, at the source's height, to the right or left point half the screen
            // width from the origin.
            if (angle == 0)
            {
                m_LaserPoints.Add(new Vector2(Screen.width / 2, m_LaserPoints[0].y));
                return;
            }
            if (angle == 90)
            {
                m_LaserPoints.Add(new Vector2(-Screen.width / 2, m_LaserPoints[0].y));
                return;
            }

            var mirrorPoint = m_LaserPoints[1];
            var mx = m_LaserPoints[1].x;
            var my = m_LaserPoints[1].y;
            // The mirror line passes through the mirror point. Reflecting the source across it
            // gives a virtual source, and the line from that source through the mirror point is
            // the reflected ray.
            var mirrorLine = new ZLinearEquation(m_LaserPoints[1], 90 - angle);
            var mirrorSym = mirrorLine.SymmetryPoint(m_LaserPoints[0]);
            // For a vertical reflected ray the slope is infinite and lengthenX ends up equal to
            // mx; for a horizontal ray a slope of 0 makes lengthenX infinite, which fails the
            // range check below.
            var slope = (my - mirrorSym.y) / (mx - mirrorSym.x);
            var disY = 0;
            // Where the reflected ray crosses the beam line y = 0.
            var lengthenX = (disY - my) / slope + mx;

            m_BeamPoint = Mathf.Abs(lengthenX);
            // On the model's scale: the model gets m_BeamPoint * 100 * 1000 nm.
            DebugPText.text = string.Format("雷射反射點 (e3nm) : {0}", (lengthenX * -100));

            // Only a hit on the negative side, between the beam's front and full lengths, reaches
            // the model. UpdateNanoByAB and UpdateNanoByD each return at once unless the type
            // matches, and type C results come from heat changes instead.
            if (m_BeamPoint <= DeflectionApplication.BeamLengthExp && m_BeamPoint >= DeflectionApplication.BeamLengthFrontExp && lengthenX < 0)
            {
                UpdateNanoByAB();
                UpdateNanoByD();
                // The beam point is lowered by the computed drop, so the ray leaves from the bent
                // beam.
                var lengthenMirror = new Vector2(lengthenX, disY - m_BeamDisp);
                m_LaserPoints.Add(lengthenMirror);
                // The same virtual-source construction as for the mirror, now using the beam's
                // bend angle, gives the ray leaving the beam.
                var lengthenLine = new ZLinearEquation(m_LaserPoints[2], 90 - m_BeamAngle);
                var lengthenSym = lengthenLine.SymmetryPoint(m_LaserPoints[1]);
                var lengthenPSD = new ZLinearEquation(lengthenSym, m_LaserPoints[2]);
                var psdRect = m_PSDItem.RotateRect;
                var psdPos = m_PSDItem.TargetRect.anchoredPosition;
                // PSD surface line through the PSD's centre, using its negated rotation.
                var psdSurface = new ZLinearEquation(psdPos, -psdRect.GetEulerAngleZ());
                var psdSymPoint = lengthenPSD.IntersectionPoint(psdSurface);
                // The ray counts as hitting the PSD only within half its width of the centre;
                // otherwise it is drawn 500 units out from the beam point.
                if (Vector2.Distance(psdSymPoint, m_PSDItem.TargetRect.anchoredPosition) < psdRect.sizeDelta.x / 2)
                {
                    m_LaserPoints.Add(psdSymPoint);
                }
                else
                {
                    var lengthenPoint = GetLengthenPoint(lengthenMirror, lengthenSym, 500);
                    m_LaserPoints.Add(lengthenPoint);
                }


                // Distance from the end of the path to the PSD centre, converted from experiment
                // scale to result scale.
                var spotDis = Vector2.Distance(m_LaserPoints[3], psdPos) * (DeflectionApplication.ResultRatio / DeflectionApplication.ExperimentRatio);
                if (Vector2.Distance(m_LaserPoints[3], Vector2.zero) > MAX_PSD_DISTANCE)
                {
                    HideSpotRect();
                }
                else
                {
                    // The spot goes above or below the centre by that distance, depending on which
                    // side the end of the path lies.
                    m_SpotRect.SetAnchoredPosY(m_LaserPoints[3].y > psdPos.y ? spotDis : -spotDis);
                }
            }
            else
            {
                // The ray misses the beam, so it is drawn 500 units from the mirror and no spot is
                // shown.
                var lengthenPoint = GetLengthenPoint(mirrorPoint, mirrorSym, 500);
                m_LaserPoints.Add(lengthenPoint);
                HideSpotRect();
            }
        }

        private void HideSpotRect()
        {
            m_SpotRect.SetAnchoredPosY(220);
        }

        private Vector2 GetLengthenPoint(Vector2 from, Vector2 to, float length)
        {
            // Returns the point that lies length units from 'from' toward 'to'; from (0,0) toward
            // (3,4) with length 500 gives (300,400).
            return from + (to - from) * length / Vector2.Distance(to, from);
        }

        #region DeflectionSetting

        private void UpdateNano()
        {
            // The type index comes from the stored defaults, apart from the Type field; an index
            // outside 0 to 3 leaves the model unconfigured.
            var d = DeflectionDefaultManager.Instance.GetDeflectionType();
            // Parameters are one space-separated string, parsed in a fixed order for each index; a
            // missing token throws IndexOutOfRangeException.
            var ps = DeflectionDefaultManager.Instance.GetDeflectionParam().Split(' ');
            var elasticModulus1 = 0.0;
            var poissonRatio1 = 0.0;

            var expansionCoefficient1 = 0.0;
            var elasticModulus2 = 0.0;
            var poissonRatio2 = 0.0;

            switch (d)
            {
                default:
                    return;
                case 0:
                case 1:
                    elasticModulus1 = double.Parse(ps[0]);
                    poissonRatio1 = double.Parse(ps[1]);
                    // The third token is scaled by 10^-6, so "12" becomes 1.2e-5.
                    expansionCoefficient1 = Mathf.Pow(10, -6) * double.Parse(ps[2]);
                    var width = double.Parse(ps[3]);
                    var thickness = double.Parse(ps[4]);
                    var length = double.Parse(ps[5]);
                    m_NanoBeamInterface.set_material_point_load(elasticModulus1, poissonRatio1, expansionCoefficient1, width, thickness, length);
                    // Index 0 sends -1 and index 1 sends 0.
                    m_NanoBeamInterface.update_point_load(d - 1);
                    break;
                case 2:
                    elasticModulus1 = double.Parse(ps[0]);
                    poissonRatio1 = double.Parse(ps[1]);
                    expansionCoefficient1 = Mathf.Pow(10, -6) * double.Parse(ps[2]);
                    elasticModulus2 = double.Parse(ps[3]);
                    poissonRatio2 = double.Parse(ps[4]);
                    m_NanoBeamInterface.init_beam_properties();
                    m_NanoBeamInterface.set_material_properties_1(elasticModulus1, poissonRatio1, expansionCoefficient1);
                    // Two layers: the sixth token is the second material's coefficient, scaled the
                    // same way.
                    m_NanoBeamInterface.set_material_properties_2(elasticModulus2, poissonRatio2, Mathf.Pow(10, -6) * double.Parse(ps[5]));
                    break;
                case 3:
                    elasticModulus1 = double.Parse(ps[0]);
                    poissonRatio1 = double.Parse(ps[1]);
                    expansionCoefficient1 = Mathf.Pow(10, -6) * double.Parse(ps[2]);
                    elasticModulus2 = double.Parse(ps[3]);
                    poissonRatio2 = double.Parse(ps[4]);
                    m_NanoBeamInterface.set_material_1(elasticModulus1, poissonRatio1, expansionCoefficient1);
                    m_NanoBeamInterface.set_material_2(elasticModulus2, poissonRatio2, Mathf.Pow(10, -6) * double.Parse(ps[5]));
                    // Tokens 7 to 9 are the three sample densities, 10 to 12 their adhesion
                    // thicknesses and 13 the density ratio, so this index needs 13 tokens.
                    m_SampleDensityArray[0] = double.Parse(ps[6]);
                    m_SampleDensityArray[1] = double.Parse(ps[7]);
                    m_SampleDensityArray[2] = double.Parse(ps[8]);
                    m_SampleAdhesionThicknessArray[0] = double.Parse(ps[9]);
                    m_SampleAdhesionThicknessArray[1] = double.Parse(ps[10]);
                    m_SampleAdhesionThicknessArray[2] = double.Parse(ps[11]);
                    m_SampleDensityRatio = double.Parse(ps[12]);
                    // Starts with no sample selected.
                    OnUpdateSample(3);
                    break;
            }
        }

        void IDeflectionSettingViewDelegate.OnParamChange()
        {
            UpdateNano();
        }

        #endregion

        #region setforce

        void IDeflectionSetForceItemDelegate.UpdateForceValue(float v)
        {
            // Maps v linearly from -100..100 onto min..max: with a range of 0 to 5, v = 0 gives 5
            // - 5 × 100/200 = 2.5, and v = 100 gives 5.
            m_BeamForce = m_MaxSetForce - (m_MaxSetForce - m_MinSetForce) * ((DeflectionSetForceController.FORCE_MAX_X - v) / (DeflectionSetForceController.FORCE_MAX_X - DeflectionSetForceController.FORCE_MIN_X));
            // The model receives the force with its sign reversed; the text shows it as positive.
            var f = m_BeamForce * -1f;
            m_NanoBeamInterface.update_point_load(f);
            SetForceController.UpdateForceText(m_BeamForce);
        }
        #endregion

        private void UpdateNanoByAB()
        {
            if (Type != DeflectionType.A && Type != DeflectionType.B)
            {
                return;
            }
            UpdateResult(m_NanoBeamInterface.point_load_position(m_BeamPoint * 100 * 1000));
        }

        private void UpdateNanoByD()
        {
            if (Type != DeflectionType.D)
            {
                return;
            }
            // Passes 300 and the selected sample's ratio, adhesion thickness and density; with no
            // sample selected, the last two are 0.
            UpdateResult(m_NanoBeamInterface.update_with_position_and_uniformly_distributed_load(m_BeamPoint * 100 * 1000, 300, m_SampleDensityRatio, m_SampleAdhesionThickness, m_SampleDensity));
        }

        public void OnUpdateSample(int i)
        {
            // Index 3 means no sample and sets both values to zero; 0 to 2 pick from the arrays
            // that UpdateNano filled, and any other index throws.
            if (i == 3)
            {
                m_SampleDensity = 0;
                m_SampleAdhesionThickness = 0;
                return;
            }
            m_SampleDensity = m_SampleDensityArray[i];
            m_SampleAdhesionThickness = m_SampleAdhesionThicknessArray[i];
        }
    }
}
