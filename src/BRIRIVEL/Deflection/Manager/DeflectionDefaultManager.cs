using UnityEngine;

namespace BRIRIVEL.Deflection.Manager
{
    /// <summary>
    /// Saved settings of the deflection experiment. Values are kept in PlayerPrefs, as BRIRIVELConst
    /// keeps its own, and each write is saved at once. The parameter string is kept per type, so a
    /// 6-value string never reaches type 3, which reads 13.
    /// </summary>
    public class DeflectionDefaultManager
    {
        public static readonly string DEFLECTION_TYPE = "deflection_type";
        public static readonly string HEAT_VALUE = "deflection_heat_value";
        public static readonly string HEAT_DEGREE = "deflection_heat_degree";
        public static readonly string DEFLECTION_PARAM = "deflection_param_";
        public static readonly string MIRROR_TRANSFORM = "deflection_mirror_transform";
        public static readonly string PSD_TRANSFORM = "deflection_psd_transform";

        /// <summary>
        /// Elastic modulus, Poisson ratio and expansion coefficient (1e-6 per K) of the beam, then
        /// width, thickness and length in µm for the point load (types 0 and 1), or the second
        /// layer's three material values (types 2 and 3), as nano_beam_core's own tests use them.
        /// Type 3 adds the densities of water, ethanol and glycerol (g/cm3), their adhesion
        /// thicknesses (nm) and the density ratio.
        /// </summary>
        private static readonly string[] DEFAULT_PARAMS = new string[]
        {
            "280 0.3 0.8 35 0.2 100",
            "280 0.3 0.8 35 0.2 100",
            "280 0.3 0.8 78 0.4 14.2",
            "280 0.3 0.8 78 0.4 14.2 1.0 0.79 1.26 100 80 150 0.7",
        };

        /// <summary>
        /// "x,y,angle" with the laser at (-60, 40): the reflected laser hits the beam at x = -0.80
        /// and then the detector's centre.
        /// </summary>
        private static readonly string DEFAULT_MIRROR_TRANSFORM = "30,40,63.8";
        private static readonly string DEFAULT_PSD_TRANSFORM = "-47,60,-37.6";

        private static readonly float DEFAULT_HEAT_VALUE = 0f;
        private static readonly float DEFAULT_HEAT_DEGREE = 27f;

        private static DeflectionDefaultManager m_Instance;

        public static DeflectionDefaultManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new DeflectionDefaultManager();
                }
                return m_Instance;
            }
        }

        public void UpdateDeflectionType(int type)
        {
            PlayerPrefs.SetInt(DEFLECTION_TYPE, type);
            PlayerPrefs.Save();
        }

        public int GetDeflectionType()
        {
            return PlayerPrefs.GetInt(DEFLECTION_TYPE, 0);
        }

        public void UpdateHeatValue(float v)
        {
            PlayerPrefs.SetFloat(HEAT_VALUE, v);
            PlayerPrefs.Save();
        }

        public float GetHeatValue()
        {
            return PlayerPrefs.GetFloat(HEAT_VALUE, DEFAULT_HEAT_VALUE);
        }

        public void UpdateHeatDegree(float d)
        {
            PlayerPrefs.SetFloat(HEAT_DEGREE, d);
            PlayerPrefs.Save();
        }

        public float GetHeatDegree()
        {
            return PlayerPrefs.GetFloat(HEAT_DEGREE, DEFAULT_HEAT_DEGREE);
        }

        /// <summary>
        /// The parameter string of the current type.
        /// </summary>
        public void UpdateDeflectionParam(string param)
        {
            PlayerPrefs.SetString(DEFLECTION_PARAM + GetDeflectionType(), param);
            PlayerPrefs.Save();
        }

        public string GetDeflectionParam()
        {
            int type = GetDeflectionType();
            return PlayerPrefs.GetString(DEFLECTION_PARAM + type, DEFAULT_PARAMS[type]);
        }

        public void DeleteDeflectionParam()
        {
            for (int i = 0; i < DEFAULT_PARAMS.Length; i++)
            {
                PlayerPrefs.DeleteKey(DEFLECTION_PARAM + i);
            }
            PlayerPrefs.Save();
        }

        public void UpdateTransform(string mirror, string psd)
        {
            PlayerPrefs.SetString(MIRROR_TRANSFORM, mirror);
            PlayerPrefs.SetString(PSD_TRANSFORM, psd);
            PlayerPrefs.Save();
        }

        public string GetMirrorTransform()
        {
            return PlayerPrefs.GetString(MIRROR_TRANSFORM, DEFAULT_MIRROR_TRANSFORM);
        }

        public string GetPSDTransform()
        {
            return PlayerPrefs.GetString(PSD_TRANSFORM, DEFAULT_PSD_TRANSFORM);
        }
    }
}
