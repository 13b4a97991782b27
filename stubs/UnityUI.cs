// Stand-ins for UnityEngine.UI, TMPro and UILineRenderer: components that keep what they would
// display (text, sprite, colour, fill, line points); nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";

        /// <summary>
        /// An estimate: 8 units a character.
        /// </summary>
        public float preferredWidth => (text ?? "").Length * 8f;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// As Unity's Selectable: its own flag, and no CanvasGroup above it that is not interactable.
        /// </summary>
        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.interactable)
                {
                    return false;
                }
            }
            return interactable;
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : Graphic
    {
        public Vector2[] Points = new Vector2[0];

        public void SetAllDirty()
        {
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
