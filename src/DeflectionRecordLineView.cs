/*
 * Records the vertical position of SpotRootRect as a polyline on LineRenderer while recording is
 * on, taking one sample every FRAME_BATCH fixed steps, with x advancing by RatioX per sample. The
 * Record, Stop and Reset handlers switch the recording flag and which buttons are usable; Record
 * and Reset both clear the points first. Arrow keys or a drag pick a recorded sample through
 * NowIndex, and UpdatePointIndex moves PointRect onto it and shows its value in a label kept
 * inside the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;

using Z.UI.Extension;

using BRIRIVEL;

public class DeflectionRecordLineView : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Transform            ViewTransform;
    public RectTransform        SpotRootRect;

    public Button               RecordBtn;
    public Button               StopBtn;
    public Button               ResetBtn;
    /// <summary>
    /// Recording turns off once TotalIndex exceeds this, so with 400 it stops after 401 samples.
    /// </summary>
    public int                  MAX_NUM = 400;
    public float                RatioX = 1;

    [Header("Line")]
    public UILineRenderer       LineRenderer;

    private List<Vector2>       m_Points = new List<Vector2>();

    private bool                m_IsRecord;

	public int                  TotalIndex;
    public int                  NowIndex;

    private int                 m_Frame;
    public int                  FRAME_BATCH = 10;

    public RectTransform        PointTextBg;
    public Text                                    PointText;
    public RectTransform                           PointRect;
    private float                                  TEXT_PADDING = 20;
    private float                                  TEXT_MARGIN = 20;

    void Start()
	{
        RecordBtn.interactable = true;
        StopBtn.interactable = false;
        ResetBtn.interactable = false;
	}

    public void HandelClearBtnClick()
	{
        // The list is reseeded with two zero points so the renderer still has a two-point line;
        // the first two samples overwrite these instead of being appended.
        m_Points = new List<Vector2>();
        m_Points.Add(Vector2.zero);
        m_Points.Add(Vector2.zero);

        LineRenderer.Points = m_Points.ToArray();
        PointTextBg.SetWidth(0);
        PointText.text = "";

        PointRect.anchoredPosition = Vector2.zero;

        NowIndex = 0;
        TotalIndex = 0;
        m_Frame = 0;
	}

    public void HandleRecordBtnClick()
	{
        HandelClearBtnClick();

        m_IsRecord = true;

        RecordBtn.interactable = false;
        StopBtn.interactable = true;
        ResetBtn.interactable = false;
	}

    public void HandleStopBtnClick()
	{
        m_IsRecord = false;

        RecordBtn.interactable = false;
        StopBtn.interactable = false;
        ResetBtn.interactable = true;
	}

    public void HandleResetBtnClick()
	{
        HandelClearBtnClick();

        m_IsRecord = false;

        RecordBtn.interactable = true;
        StopBtn.interactable = false;
        ResetBtn.interactable = false;
	}

	void FixedUpdate()
    {
        // The arrow keys are read before the recording check so samples can still be stepped
        // through after Stop.
        if (Input.GetKeyDown(KeyCode.RightArrow))
		{
            NowIndex++;
            UpdatePointIndex();
		}
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            NowIndex--;
            UpdatePointIndex();
        }

        if (!m_IsRecord)
		{
            return;
		}

        m_Frame++;
        if (m_Frame < FRAME_BATCH)
		{
            return;
		}
        m_Frame = 0;

        // Positions beyond 100 either way are dropped without using an index, so the recorded x
        // values stay evenly spaced.
        if (Mathf.Abs(SpotRootRect.anchoredPosition.y) > 100)
		{
            return;
		}

        Vector2 pos = new Vector2(TotalIndex * RatioX, SpotRootRect.anchoredPosition.y);
        if (TotalIndex < 2)
		{
            m_Points[TotalIndex] = pos;
		}
        else
		{
            m_Points.Add(pos);
        }
        TotalIndex++;

        LineRenderer.Points = m_Points.ToArray();

        if (TotalIndex > MAX_NUM)
        {
            m_IsRecord = false;
        }
    }

	public void OnDrag(PointerEventData eventData)
	{
        // The index is the pointer's horizontal distance from ViewTransform in RatioX steps:
        // pointer x 250, view x 200 and RatioX 1 give index 50.
        NowIndex = (int)((eventData.position.x - ViewTransform.position.x) / RatioX);
        UpdatePointIndex();
    }

    void UpdatePointIndex()
	{
        // An index outside the recorded samples leaves the marker where it was.
        if (NowIndex >= 0 && NowIndex < TotalIndex)
        {
            try
			{
                Vector2 pos = m_Points[NowIndex];
                if (Mathf.Abs(pos.y) > 100)
				{
                    return;
                }
                PointRect.anchoredPosition = pos;

                // The y value is divided by 100 and shown with four decimals next to the index, so
                // y = 25 at index 3 reads 0.2500 mm, t = 3 s.
                string pointText = String.Format("{0} mm, t = {1} s", (pos.y / 100).ToString("0.0000"), NowIndex);

                PointText.text = pointText;

                pos.y += 30;
                float textWidth = PointText.preferredWidth + TEXT_PADDING;
                PointTextBg.SetWidth(textWidth);

                // The label is shifted left when it would pass 502, that is (1024 - 20) / 2: a
                // 120-wide label at x 400 would end at 520, so it is placed at x 382.
                float theLeft = (1024 - TEXT_MARGIN) / 2;

                if (textWidth + pos.x > theLeft)
				{
                    pos.x = theLeft - textWidth;
				}

                PointTextBg.anchoredPosition = pos;

                BRIRIVELDebug.Log("check the record : " + pointText);
            }
            catch (Exception e)
			{
                BRIRIVELDebug.Log(String.Format("[ ERROR ] {0}", e));
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
    }
}
