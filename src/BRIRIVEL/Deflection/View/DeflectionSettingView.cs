/*
 * Loads a space-separated parameter string from DeflectionDefaultManager into input fields, shows
 * the field group for the current deflection type, and writes the edited fields back in the same
 * token order. Types 0 and 1 use six tokens (m1 then b, h, l), type 2 uses six (m1 then m2), and
 * type 3 uses thirteen (m1, m2, three SR, three ST, SD). Saving stores the string, notifies the
 * delegate and hides the panel. For any other type, only the m1 fields load, no group is toggled,
 * nothing is written on save, and the delegate is still notified.
 */
using UnityEngine;
using TMPro;
using BRIRIVEL.Deflection.Manager;

namespace BRIRIVEL.Deflection.View
{
    public class DeflectionSettingView : MonoBehaviour
    {
        public GameObject SettingPanel;

        public DeflectionSettingViewGroup GroupA;
        public DeflectionSettingViewGroup GroupB;
        public DeflectionSettingViewGroup GroupC;

        [Header("m1")]
        public TMP_InputField FieldM11;
        public TMP_InputField FieldM12;
        public TMP_InputField FieldM13;

        [Header("m2")]
        public TMP_InputField FieldM21;
        public TMP_InputField FieldM22;
        public TMP_InputField FieldM23;

        [Header("bhl")]
        public TMP_InputField FieldB;
        public TMP_InputField FieldH;
        public TMP_InputField FieldL;

        [Header("sample")]
        public TMP_InputField FieldSR1;
        public TMP_InputField FieldSR2;
        public TMP_InputField FieldSR3;

        public TMP_InputField FieldST1;
        public TMP_InputField FieldST2;
        public TMP_InputField FieldST3;

        public TMP_InputField FieldSD;

        private IDeflectionSettingViewDelegate m_Delegate;
        public void Init(IDeflectionSettingViewDelegate d)
        {
            m_Delegate = d;

            int type = DeflectionDefaultManager.Instance.GetDeflectionType();
            string paramStr = DeflectionDefaultManager.Instance.GetDeflectionParam();

            // The split is on single spaces, so the string needs at least six tokens (thirteen for
            // type 3) or the index reads below throw; a double space produces an empty token and
            // shifts every later position.
            string[] ps = paramStr.Split(' ');

            FieldM11.text = ps[0];
            FieldM12.text = ps[1];
            FieldM13.text = ps[2];

            // The field fills must stay aligned with the concatenation order in HandleABtnClick,
            // HandleBBtnClick and HandleCBtnClick, since each load reads back what those methods
            // saved.
            switch (type)
            {
                case 0:
                case 1:
                    FieldB.text = ps[3];
                    FieldH.text = ps[4];
                    FieldL.text = ps[5];
                    HandleGroup(GroupA);
                    break;
                case 2:
                    FieldM21.text = ps[3];
                    FieldM22.text = ps[4];
                    FieldM23.text = ps[5];
                    HandleGroup(GroupB);
                    break;

                case 3:
                    FieldM21.text = ps[3];
                    FieldM22.text = ps[4];
                    FieldM23.text = ps[5];

                    FieldSR1.text = ps[6];
                    FieldSR2.text = ps[7];
                    FieldSR3.text = ps[8];

                    FieldST1.text = ps[9];
                    FieldST2.text = ps[10];
                    FieldST3.text = ps[11];

                    FieldSD.text = ps[12];

                    HandleGroup(GroupC);
                    break;


            }
        }

        public void HandleToggleBtnClick()
        {
            // Uses activeInHierarchy, so if a parent is inactive the panel reads as off and is set
            // active.
            SettingPanel.SetActive(!SettingPanel.activeInHierarchy);
        }

        /// <summary>
        /// Types 0 and 1 write back the b/h/l layout, types 2 and 3 their own; the delegate is then
        /// notified and the panel closes.
        /// </summary>
        public void HandleBtnClick()
        {
            switch(DeflectionDefaultManager.Instance.GetDeflectionType())
            {
                case 0:
                case 1:
                    HandleABtnClick();
                    break;
                case 2:
                    HandleBBtnClick();
                    break;
                case 3:
                    HandleCBtnClick();
                    break;
            }

            // Runs after the manager has received the new string.
            m_Delegate.OnParamChange();


            SettingPanel.SetActive(false);
        }

        private void HandleABtnClick()
        {
            // Token positions 0-2 are m1 and 3-5 are b, h, l, matching Init; a field whose text
            // contains a space adds tokens and shifts every later position on the next load.
            string str = FieldM11.text + " " + FieldM12.text + " " + FieldM13.text + " "
                            + FieldB.text + " " + FieldH.text + " " + FieldL.text;

            DeflectionDefaultManager.Instance.UpdateDeflectionParam(str);
        }

        private void HandleBBtnClick()
        {
            string str = FieldM11.text + " " + FieldM12.text + " " + FieldM13.text + " "
                            + FieldM21.text + " " + FieldM22.text + " " + FieldM23.text;


            DeflectionDefaultManager.Instance.UpdateDeflectionParam(str);
        }

        private void HandleCBtnClick()
        {
            // Thirteen tokens, matching ps[0] to ps[12] as read by Init for type 3.
            string str = FieldM11.text + " " + FieldM12.text + " " + FieldM13.text + " "
                            + FieldM21.text + " " + FieldM22.text + " " + FieldM23.text + " "
                            + FieldSR1.text + " " + FieldSR2.text + " " + FieldSR3.text + " "
                            + FieldST1.text + " " + FieldST2.text + " " + FieldST3.text + " "
                            + FieldSD.text;


            DeflectionDefaultManager.Instance.UpdateDeflectionParam(str);
        }

        /// <summary>
        /// ActiveObjs are enabled before UnActiveObjs are disabled, so an object listed in both
        /// ends up inactive.
        /// </summary>
        private void HandleGroup(DeflectionSettingViewGroup viewGroup)
        {
            foreach (var active in viewGroup.ActiveObjs)
            {
                active.SetActive(true);
            }

            foreach(var unActive in viewGroup.UnActiveObjs)
            {
                unActive.SetActive(false);
            }
        }
    }
}
