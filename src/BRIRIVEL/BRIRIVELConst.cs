/*
 * Maps scene names to short tags and stores them, along with a user string, in PlayerPrefs so they
 * persist across scene loads and restarts; BRIRIVELDebug reads the tag back to prefix log lines.
 */
using UnityEngine;

namespace BRIRIVEL
{
    public class BRIRIVELConst
    {
        public static readonly string TAG_LASER = "laser";

        public static readonly string SCENE_TAG = "scene_tag";
        public static readonly string USER_INFO = "user_info";

        /// <summary>
        /// The scene names are const rather than static readonly because the case labels in
        /// UpdateNowScene need compile-time constants.
        /// </summary>
        public const string SCENE_START = "scene_start";
        public const string SCENE_DEFLECTION_1a = "scene_deflection-1a";
        public const string SCENE_DEFLECTION_1b = "scene_deflection-1b";
        public const string SCENE_DEFLECTION_1c = "scene_deflection-1c";
        public const string SCENE_DIFFRACTION_0 = "scene_diffraction-0";
        public const string SCENE_DIFFRACTION = "scene_diffraction";

        public static void UpdateNowScene(string scene)
        {
            switch(scene)
            {
                case SCENE_DEFLECTION_1a:
                    SetSceneTag("1a");
                    break;
                case SCENE_DEFLECTION_1b:
                    SetSceneTag("1b");
                    break;
                case SCENE_DEFLECTION_1c:
                    SetSceneTag("1c");
                    break;
                case SCENE_DIFFRACTION_0:
                    SetSceneTag("2a");
                    break;
                case SCENE_DIFFRACTION:
                    SetSceneTag("2b");
                    break;
                // SCENE_START and any other name end up here and leave the previously saved tag
                // unchanged.
                default:
                    break;
            }
        }

        private static void SetSceneTag(string tag)
        {
            PlayerPrefs.SetString(SCENE_TAG, tag);
            // Save writes the preferences to disk at once rather than waiting for Unity to save
            // them on quit.
            PlayerPrefs.Save();
        }
        
        public static string GetSceneTag()
        {
            return PlayerPrefs.GetString(SCENE_TAG, "");
        }

        public static void UpdateUser(string c, string n)
        {
            // The two parts are joined with an underscore, so c "A" and n "7" are stored as "A_7".
            PlayerPrefs.SetString(USER_INFO, c + "_" + n);
            PlayerPrefs.Save();
        }

        public static string GetUser()
        {
            return PlayerPrefs.GetString(USER_INFO, "");
        }
    }
}
