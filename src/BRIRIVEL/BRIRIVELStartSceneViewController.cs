/*
 * Runs the start scene menu. It collects a country and a name, loads one of the experiment scenes
 * and shows a shared canvas, and can return the user to the start scene. Start keeps the first
 * controller alive across scene loads through DontDestroyOnLoad and stores it in the static
 * Instance. A controller that starts while one already exists goes straight to the scene buttons.
 * Every scene load goes through LoadScene, which records the scene name in BRIRIVELConst before
 * SceneManager loads it. On quit, the stored deflection parameters are deleted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BRIRIVEL.Deflection.Manager;

namespace BRIRIVEL
{
    public class BRIRIVELStartSceneViewController : MonoBehaviour
    {
        /*--Public variable--*/
        //singlton class
        public static BRIRIVELStartSceneViewController Instance;

        //public GameObject
        public GameObject ShareCanvas;

        public GameObject SceneRoot;

        public GameObject InputRoot;

        public InputField CountryField;

        public InputField NameField;

        public Text CountryTxt;

        public Text NameTxt;

        #region Diffraction Click

        /// <summary>
        /// The diffraction buttons differ only in the scene constant they pass to LoadScene.
        /// </summary>
        public void HandleDiffraction0BtnClick()
        {
            LoadScene(BRIRIVELConst.SCENE_DIFFRACTION_0);
            Instance.ShareCanvas.SetActive(true);
        }

        public void HandleDiffractionBtnClick()
        {
            LoadScene(BRIRIVELConst.SCENE_DIFFRACTION);
            Instance.ShareCanvas.SetActive(true);
        }

        #endregion Diffraction Click

        #region Deflection Click

        /// <summary>
        /// The four deflection handlers differ only in the type index 0 to 3 that they pass to
        /// DeflectionDefaultManager. All four load SCENE_DEFLECTION_1b.
        /// </summary>
        public void HandleDeflection1aBtnClick()
        {
            DeflectionDefaultManager.Instance.UpdateDeflectionType(0);
            LoadScene(BRIRIVELConst.SCENE_DEFLECTION_1b);
            Instance.ShareCanvas.SetActive(true);
        }

        public void HandleDeflection1bBtnClick()
        {
            DeflectionDefaultManager.Instance.UpdateDeflectionType(1);
            LoadScene(BRIRIVELConst.SCENE_DEFLECTION_1b);
            Instance.ShareCanvas.SetActive(true);
        }

        public void HandleDeflection1cBtnClick()
        {
            DeflectionDefaultManager.Instance.UpdateDeflectionType(2);
            LoadScene(BRIRIVELConst.SCENE_DEFLECTION_1b);
            Instance.ShareCanvas.SetActive(true);
        }

        public void HandleDeflection1dBtnClick()
        {
            DeflectionDefaultManager.Instance.UpdateDeflectionType(3);
            LoadScene(BRIRIVELConst.SCENE_DEFLECTION_1b);
            Instance.ShareCanvas.SetActive(true);
        }

        #endregion Deflection Click

        public void HandleBackBtnClick()
        {
            BRIRIVELDebug.Log("Leave scene");
            BRIRIVELDebug.Log("--------------------------------------------------", false);

            LoadScene(BRIRIVELConst.SCENE_START);
            // ShareCanvas is shown after every experiment scene load and hidden only here, on
            // return to the start scene.
            Instance.ShareCanvas.SetActive(false);
        }

        public void HandleClearBtnClick()
        {
            // Removes every PlayerPrefs key and value, not only the user fields set by
            // HandleNextBtnClick.
            PlayerPrefs.DeleteAll();
        }

        private void LoadScene(string sceneName)
        {
            // The name is recorded before the load starts. SceneManager.LoadScene completes the
            // switch on a later frame.
            BRIRIVELConst.UpdateNowScene(sceneName);
            BRIRIVELDebug.Log("[0] Select secene : " + sceneName, false);
            SceneManager.LoadScene(sceneName);
        }

        public void HandleNextBtnClick()
        {
            var country = CountryField.text;
            var name = NameField.text;
            // Both fields are required. If either is empty, the form stays open and nothing is
            // stored.
            if (string.IsNullOrEmpty(country) || string.IsNullOrEmpty(name))
            {
                return;
            }

            BRIRIVELConst.UpdateUser(country, name);
            CountryTxt.text = country;
            NameTxt.text = name;
            BRIRIVELDebug.Log(
                "[0] user info : " + country + "_" + name,
                false);

            // Swaps the input panel for the scene selection root once the user info has been saved
            // and shown.
            InputRoot.SetActive(false);
            SceneRoot.SetActive(true);
        }

        /*--MonoBehaviour--*/
        // Use this for initialization
        private void Start()
        {
            // Only the first controller becomes Instance and survives scene changes.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // A later controller does not replace Instance. It hides its own input panel and
                // shows the scene buttons, so the name entry is not asked for again.
                InputRoot.SetActive(false);
                SceneRoot.SetActive(true);
            }
        }

        /*--Event--*/
        private void OnApplicationQuit()
        {
            // Runs on the persisted controller when the application exits, so stored deflection
            // parameters are cleared for the next launch.
            DeflectionDefaultManager.Instance.DeleteDeflectionParam();
        }
    }
}
