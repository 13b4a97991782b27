/*
 * Plots values as dot prefab instances under Parent, one per AddDot call; Clear destroys them all
 * and restarts the x sequence at 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeflectionDebugView : MonoBehaviour
{
    public Transform            Parent;
    public GameObject           DotPrefab;

    private List<GameObject>    m_Dot = new List<GameObject>();
    private int                 m_DotNum;

    public void Clear()
    {
        foreach (GameObject go in m_Dot)
        {
            Destroy(go);
        }
        m_Dot = new List<GameObject>();
        m_DotNum = 0;
    }
    public void AddDot(float y)
    {
        GameObject dot = Instantiate(DotPrefab, Parent);

        RectTransform rect = dot.GetComponent<RectTransform>();
        // Dots step 5 along x and y is scaled by 10: the third dot with y = 1.5 lands at (10, 15).
        rect.anchoredPosition = new Vector2(m_DotNum * 5, y * 10);

        m_Dot.Add(dot);
        m_DotNum++;
    }
}
