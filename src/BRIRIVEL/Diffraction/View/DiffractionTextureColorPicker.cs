/*
 * Reads the color of the experiment image under a point. It shows that point mapped into screen
 * coordinates, plus a value derived from the color's grayscale. The point comes either from
 * holding the left mouse button over a UI object tagged "color_picker", or from arrow keys nudging
 * the last point. Both paths end in GetImageColorAndShow. Controller events subscribed in Init
 * switch the picker on and off, and re-sample at the stored point when the experiment image
 * changes. Until a click has captured HitUIObject and its bounds, arrow keys and image changes do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIRIVEL.Diffraction.Controller;
using BRIRIVEL.Event;

namespace BRIRIVEL.Diffraction.View
{
    public class DiffractionTextureColorPicker : MonoBehaviour
    {
        public Text PosXTxt;
        public Text PosYTxt;
        public Text VTxt;

        public Image ColorImage;

        public Image TargetImage;
        public RectTransform TargetRect;
        public RectTransform SpotRect;
        /// <summary>
        /// Last sampled position after clamping. It is in the same space as HitUIObject.position
        /// and is shared by mouse sampling, arrow nudges and image-change re-sampling.
        /// </summary>
        public Vector2 NowPoint;
        public Vector2 PointMax;
        public Vector2 PointMin;
        public Vector2 PointOffset;
        public float GrayRatio = 5.5f;

        /// <summary>
        /// Output range for the displayed coordinates. ShowImageColor maps PointMin..PointMax onto
        /// ScreenMin plus ScreenOffset, which gives -10..10 with the defaults.
        /// </summary>
        public Vector2 ScreenMax = new Vector2(10, 10);
        public Vector2 ScreenMin = new Vector2(-10, -10);
        public Vector2 ScreenOffset = new Vector2(20, 20);

        /// <summary>
        /// Throttle for held arrow keys. One step happens every MAX_FRAME + 1 FixedUpdate calls,
        /// which is every 7 with the default of 6.
        /// </summary>
        public int MAX_FRAME = 6;

        [Space]
        public bool IsOn;

        public Transform HitUIObject;
        public int NowFrame;

        public void Init(IDiffractionController c)
        {
            c.OnExperimentIsOn += HandleExperimentIsOn;
            c.OnExperimentImgChange += HandleExperimentImgChange;
        }

        private void HandleExperimentImgChange()
        {
            // Sampling needs the bounds captured on the first valid click, so nothing happens
            // before that click.
            if (HitUIObject == null)
            {
                return;
            }
            GetImageColorAndShow(NowPoint);
        }

        private void HandleExperimentIsOn(bool isOn)
        {
            IsOn = isOn;
            // Turning off hides the spot marker and shows "--" placeholders.
            if (!isOn)
            {
                SpotRect.gameObject.SetActive(false);
                PosXTxt.text = "--";
                PosYTxt.text = "--";
                VTxt.text = "--";
            }
            else
            {
                // Priming the counter at MAX_FRAME makes the first arrow press after switching on
                // move immediately.
                NowFrame = MAX_FRAME;
            }
        }

        private void FixedUpdate()
        {
            if (!IsOn)
            {
                return;
            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                UpdateNowPoint(Vector2.up, "up");
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                UpdateNowPoint(Vector2.down, "down");
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                UpdateNowPoint(Vector2.right, "right");
            }

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                UpdateNowPoint(Vector2.left, "left");
            }

            if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow)
                || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
            {
                // Releasing any arrow key re-primes the counter, so the next press again moves at
                // once.
                NowFrame = MAX_FRAME;
            }
        }

        private void UpdateNowPoint(Vector2 offset, string log)
        {
            if (HitUIObject == null)
            {
                return;
            }

            // Counter trace with MAX_FRAME 6: it starts at 6, and the first held call makes it 7,
            // which is greater than 6. So the point moves and the counter resets to 0. The next
            // move comes when it reaches 7 again, seven fixed steps later.
            NowFrame++;
            if (NowFrame > MAX_FRAME)
            {
                NowPoint += offset;
                BRIRIVELDebug.Log("Click " + log + " arrow");
                GetImageColorAndShow(NowPoint);
                NowFrame = 0;
            }
        }

        private void Update()
        {
            // Mouse sampling runs every frame, but only while an experiment image is present and
            // the picker is on.
            if (TargetImage.sprite == null || !IsOn)
            {
                return;
            }

            GetPixelByMouseClick();
        }

        /*---------------------------------------------*/
        //click image and return image color
        private void GetPixelByMouseClick()
        {
            // GetMouseButton is true while the button is held, so dragging re-samples every frame.
            if (!Input.GetMouseButton(0))
            {
                return;
            }

            if (!UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject)
            {
                return; //point at none give you Exception error
            }

            if (HitUIObject == null)
            {
                // The first selected object becomes the sample target only if it is tagged
                // "color_picker". Its bounds are then fixed. For example, position (400,300) with
                // sizeDelta (200,100) gives PointMax (500,350), PointMin (300,250) and PointOffset
                // (200,100). Nothing in this class clears HitUIObject afterwards.
                HitUIObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform;
                if (HitUIObject.gameObject.tag != "color_picker")
                {
                    HitUIObject = null;
                }
                else
                {
                    var size = HitUIObject.GetComponent<RectTransform>().sizeDelta / 2;
                    PointMax = (Vector2)HitUIObject.position + size;
                    PointMin = (Vector2)HitUIObject.position - size;
                    PointOffset = PointMax - PointMin;
                }
            }

            if (HitUIObject == null)
            {
                return;
            }

            // Sampling continues only while the currently selected object is the captured target.
            if (UnityEngine.EventSystems.EventSystem.current
            .currentSelectedGameObject.transform != HitUIObject)
            {
                return;
            }

            //被當前UI物件遮取. 就能顯示顏色
            GetImageColorAndShow(Input.mousePosition);
        }

        /// <summary>
        /// Clamps and converts the point to pixel indices, reads that pixel, then displays the
        /// position, value and spot marker.
        /// </summary>
        private void GetImageColorAndShow(Vector2 pos)
        {
            BRIRIVELDebug.Log($"Now result spot pos is {pos}");
            if (TargetImage.sprite == null)
            {
                return;
            }

            ShowImageColor(GetImageColor(GetMousePos(pos)));
        }

        private Vector2 GetMousePos(Vector2 pos)
        {
            //目前顯示的image是轉換過的因此座標需要先轉換
            var trans = TransMousePosToImagePos(pos);
            // Floors to whole pixel indices for GetPixel.
            int x = Mathf.FloorToInt(trans.x);
            int y = Mathf.FloorToInt(trans.y);

            return new Vector2(x, y);
        }

        //將平面座標的滑鼠位置轉換到圖片上像素的位置
        private Vector2 TransMousePosToImagePos(Vector2 mousePos)
        {
            //偵測物件改變mousePos變數
            mousePos.x = Mathf.Clamp(mousePos.x, PointMin.x, PointMax.x);
            mousePos.y = Mathf.Clamp(mousePos.y, PointMin.y, PointMax.y);

            //Temp變數
            NowPoint = mousePos;
            // NowPoint is overwritten here with the clamped position. This is how a mouse sample
            // becomes the starting point for arrow nudges.
            Vector2 temp = Vector2.zero;
            Rect rect = TargetRect.rect;

            //方方分別為座標軸X,Y的轉換
            temp.x = mousePos.x - HitUIObject.position.x + rect.width * 0.5f;
            temp.y = mousePos.y - HitUIObject.position.y + rect.height * 0.5f;

            //圖片原圖和目前顯示的圖片長寬不一樣. 需要換算
            temp.x *= TargetImage.sprite.texture.width / rect.width;
            // Worked example: mouse (450,320), object at (400,300) and a 200x100 rect give local
            // (150,70). A 512x256 texture scales that by 2.56 into (384,179.2), which floors to
            // (384,179). At PointMax the index equals the texture width, and GetPixel then follows
            // the texture's wrap mode.
            temp.y *= TargetImage.sprite.texture.height / rect.height;
            return temp;
        }

        //取得該像素的顏色
        private Color GetImageColor(Vector2 pos)
        {
            // Texture2D.GetPixel requires the texture to be readable.
            return TargetImage.sprite.texture.GetPixel((int)pos.x, (int)pos.y);
        }

        private void ShowImageColor(Color c)
        {
            // Using the bounds example, NowPoint.x 450 maps to (450-300)/200*20 + (-10), which is
            // 5.00.
            float x = (NowPoint.x - PointMin.x) / PointOffset.x * ScreenOffset.x + ScreenMin.x;
            float y = (NowPoint.y - PointMin.y) / PointOffset.y * ScreenOffset.y + ScreenMin.y;
            PosXTxt.text = x.ToString("0.00");
            PosYTxt.text = y.ToString("0.00");

            // Color.grayscale is normally 0..1, so the value ranges 0..5.5 with the default ratio.
            // For example, a grayscale of 0.4 shows as 2.20.
            var v = c.grayscale * GrayRatio;

            //帶入計算公式
            VTxt.text = v.ToString("0.00") ?? "";
            // The marker's anchored position takes NowPoint's raw values.
            SpotRect.anchoredPosition = NowPoint;
            if (!SpotRect.gameObject.activeInHierarchy)
            {
                // Re-shows the marker after the off event hid it.
                SpotRect.gameObject.SetActive(true);
            }
            BRIRIVELDebug.Log($"Now color picker result : pos ({x}, {y}), v {v.ToString("0.00")} ");
        }
    }
}
