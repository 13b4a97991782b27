using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Example
{
    /// <summary>
    /// The user's actions, one a line, delivered as the engine would; each is followed by a frame.
    /// </summary>
    public static class HostActions
    {
        /// <summary>
        /// Runs one action; false once the player has quit.
        /// </summary>
        public static bool Do(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var rest = w.Length > 2 ? string.Join(" ", w.Skip(2)) : "";
            switch (w[0])
            {
                case "press":
                    Press(Find(w[1]), w[2], w.Length > 3 ? w[3] : null);
                    break;
                case "click":
                    var btn = Find(w[1]).GetComponent<Button>();
                    if (btn.gameObject.activeInHierarchy && btn.IsInteractable())
                    {
                        btn.onClick.Invoke();
                    }
                    break;
                case "type":
                    TypeText(Find(w[1]), rest);
                    break;
                case "drag":
                    EngineHost.Drag(Find(w[1]), new Vector2(F(w[2]), F(w[3])));
                    break;
                case "enter":
                    EngineHost.Send<IPointerEnterHandler>(Find(w[1]), Vector2.zero, (h, d) => h.OnPointerEnter(d));
                    break;
                case "exit":
                    EngineHost.Send<IPointerExitHandler>(Find(w[1]), Vector2.zero, (h, d) => h.OnPointerExit(d));
                    break;
                case "down":
                    EngineHost.Send<IPointerDownHandler>(Find(w[1]), Vector2.zero, (h, d) => h.OnPointerDown(d));
                    break;
                case "up":
                    EngineHost.Send<IPointerUpHandler>(Find(w[1]), Vector2.zero, (h, d) => h.OnPointerUp(d));
                    break;
                case "key":
                    var key = Enum.Parse<KeyCode>(w[1]);
                    Input.SetKey(key, true);
                    EngineHost.Run(F(w[2]));
                    Input.SetKey(key, false);
                    break;
                case "mouse":
                    var go = Find(w[1]);
                    EventSystem.current.currentSelectedGameObject = go;
                    Input.SetMouse((Vector2)go.transform.position + new Vector2(F(w[2]), F(w[3])), true);
                    EngineHost.Frame();
                    Input.SetMouse(Input.mousePosition, false);
                    break;
                case "wait":
                    EngineHost.Run(F(w[1]));
                    break;
                case "show":
                    Console.WriteLine(Show(Find(w[1])));
                    break;
                case "quit":
                    EngineHost.Quit();
                    return false;
                default:
                    throw new ArgumentException("unknown action " + w[0]);
            }
            EngineHost.Frame();
            return true;
        }

        private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>
        /// The object of that name, an active one first.
        /// </summary>
        public static GameObject Find(string name)
        {
            var all = EngineHost.Objects.Where(o => o.name == name).ToList();
            return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault()
                ?? throw new ArgumentException("no object named " + name);
        }

        /// <summary>
        /// Calls a public method of one of the object's components, as a scene's OnClick does.
        /// </summary>
        private static void Press(GameObject go, string method, string arg)
        {
            foreach (var c in go.GetComponents<Component>())
            {
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m != null)
                {
                    var args = arg == null ? new object[0]
                        : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    m.Invoke(c, args);
                    return;
                }
            }
            throw new ArgumentException(go.name + " has no public " + method);
        }

        private static void TypeText(GameObject go, string text)
        {
            if (go.GetComponent<InputField>() is InputField f)
            {
                f.text = text;
            }
            else if (go.GetComponent<TMP_InputField>() is TMP_InputField tf)
            {
                tf.text = text;
            }
            else
            {
                go.GetComponent<Text>().text = text;
            }
        }

        /// <summary>
        /// Whether it is active, its anchored position and what its components display.
        /// </summary>
        public static string Show(GameObject go)
        {
            var p = ((RectTransform)go.transform).anchoredPosition;
            var parts = new List<string> { go.name + ": active " + go.activeInHierarchy, "at " + p };
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: parts.Add("text \"" + t.text + "\""); break;
                    case TextMeshProUGUI t: parts.Add("text \"" + t.text + "\""); break;
                    case InputField t: parts.Add("field \"" + t.text + "\""); break;
                    case TMP_InputField t: parts.Add("field \"" + t.text + "\""); break;
                    case UILineRenderer l: parts.Add("points " + string.Join(" ", l.Points.Select(x => x.ToString()))); break;
                    case Image i:
                        parts.Add("sprite " + (i.sprite == null ? "none" : i.sprite.name) + ", color " + i.color + ", fill " + i.fillAmount.ToString("0.00"));
                        break;
                    case Button b: parts.Add("interactable " + b.interactable); break;
                    case CanvasGroup g: parts.Add("alpha " + g.alpha.ToString("0.00") + ", interactable " + g.interactable); break;
                }
            }
            if (go.transform.eulerAngles.z != 0)
            {
                parts.Add("rotation " + go.transform.eulerAngles.z.ToString("0.0"));
            }
            return string.Join(", ", parts);
        }
    }
}
