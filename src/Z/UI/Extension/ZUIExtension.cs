/*
 * Adds extension methods that change one part of a RectTransform's anchored position, Z rotation
 * or size, and that switch a CanvasGroup's input handling. Each setter reads the struct, edits the
 * copy and writes it back, because a struct returned by a property cannot be changed in place.
 */
using UnityEngine;

/// <summary>
/// Z.UI Extenison
/// 每个方法够用即可，不求每个方法都万能，尽量通过组合实现功能
/// </summary>
namespace Z.UI.Extension
{
    public static class ZUIExtension
    {
        #region RectTransform类型的拓展方法
        /// <summary>
        /// 设置rect的位置的x
        /// rect.SetAnchoredPosX(100)
        /// </summary>
        public static void SetAnchoredPosX(this RectTransform rect, float x)
        {
            var pos = rect.anchoredPosition;
            pos.x = x;
            rect.anchoredPosition = pos;
        }
        /// <summary>
        /// 设置rect的位置的y
        /// rect.SetAnchoredPosY(100)
        /// </summary>
        public static void SetAnchoredPosY(this RectTransform rect, float y)
        {
            var pos = rect.anchoredPosition;
            pos.y = y;
            rect.anchoredPosition = pos;
        }
        /// <summary>
        /// 修改rect的位置的x一个偏移值
        /// </summary>
        public static void SetAnchoredPosOffsetX(this RectTransform rect, float x)
        {
            var pos = rect.anchoredPosition;
            pos.x += x;
            rect.anchoredPosition = pos;
        }
        /// <summary>
        /// 修改rect的位置的y一个偏移值
        /// </summary>
        public static void SetAnchoredPosOffsetY(this RectTransform rect, float y)
        {
            var pos = rect.anchoredPosition;
            pos.y += y;
            rect.anchoredPosition = pos;
        }
        /// <summary>
        /// 设置rect的旋转角度z
        /// </summary>
        public static void SetRotateZ(this RectTransform rect, float z)
        {
            // eulerAngles is the world-space rotation, so under a rotated parent this sets the
            // world Z angle, not the local one.
            var euler = rect.eulerAngles;
            euler.z = z;
            rect.eulerAngles = euler;
        }
        /// <summary>
        /// 设置rect的旋转角度z的偏移值
        /// </summary>
        public static void SetRotateOffsetZ(this RectTransform rect, float z)
        {
            // The angle Unity reports lies between 0 and 360, so adding to it can pass 360; Unity
            // turns the written angles into a rotation, so the next read is wrapped again.
            var euler = rect.eulerAngles;
            euler.z += z;
            rect.eulerAngles = euler;
        }
        /// <summary>
        /// 获取rect的Eulerangle z
        /// 处理了（0，360）之间的计算问题。
        /// </summary>
        public static float GetEulerAngleZ(this RectTransform rect)
        {
            // Unity reports z between 0 and 360, and this branch turns it into a signed angle with
            // its sign flipped: 30 gives -30, 330 gives 30, and 180 gives -180 because the
            // comparison is strict.
            var zRotate = rect.eulerAngles.z;
            float v1 = 360 - zRotate;
            if (zRotate > v1)
            {
                return v1;
            }
            else
            {
                return -zRotate;
            }
        }
        /// <summary>
        /// 设置rectTransform的width
        /// </summary>
        public static void SetWidth(this RectTransform rect, float w)
        {
            // sizeDelta equals the width only when the left and right anchors coincide; with
            // stretched anchors it is the amount added to the span between the anchors.
            var size = rect.sizeDelta;
            size.x = w;
            rect.sizeDelta = size;
        }
        /// <summary>
        /// 设置rectTransform的height
        /// </summary>
        public static void SetHeight(this RectTransform rect, float h)
        {
            var size = rect.sizeDelta;
            size.y = h;
            rect.sizeDelta = size;
        }
        #endregion
        #region Canvas 类型的拓展方法
        /// <summary>
        /// 设置activie,
        /// 为什么不用gameObject.SetActive这样一层一层访问个人觉得并不安全
        /// 通过CanvasGroup直接控制，个人觉得是比较合适的处理
        /// </summary>
        /// <param name="c"></param>
        /// <param name="active"></param>
        public static void SetActive(this CanvasGroup c, bool active)
        {
            // Only input is switched: alpha is not touched and the GameObject stays active, so a
            // group set inactive is still drawn but ignores clicks and lets raycasts pass through.
            c.interactable = active;
            c.blocksRaycasts = active;
        }
        #endregion
    }
}
