/*
 * Drives a loading overlay: Show fades it in and fills a countdown bar over PrepareDelay seconds,
 * while each UpdateProgress call advances a progress bar. The overlay fades out only after both
 * the countdown has finished and OnProgressDone has been called, whichever comes last, and the
 * fade-out resets both flags and bars for the next Show.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

using DG.Tweening;

using BRIRIVEL.Diffraction.UI;

using Z.UI.Extension;

public class DiffractionPrepareView : MonoBehaviour
{
    public AssetLabelReference[]          LabelList;
    public CanvasGroup                    ViewCanvasGroup;
    public Image                          BarImage;
    public Image                          CountdownBarImage;

    public int                            TotalNumber = 182;
    public int                            NowProgress;
    public int                            PrepareDelay = 15;

    private bool                          m_IsPrepareReady = false;
    private bool                          m_IsDelayReady = false;

    public void Show()
	{
        ViewCanvasGroup.SetActive(true);
        ViewCanvasGroup.DOFade(1f, .5f);
        CountdownBarImage.DOFillAmount(1, PrepareDelay).OnComplete(() => {
            m_IsDelayReady = true;
            CheckDelay();
        });
	}

    public AssetLabelReference GetLabel(DiffractionLaserType type)
	{
        if (type == DiffractionLaserType.None)
        {
            return null;
        }

        // Labels are indexed by the enum's integer value, so LabelList must follow the enum order.
        return LabelList[(int)type];
    }

    public void UpdateProgress()
	{
        NowProgress++;
        // The bar fills linearly with calls: 91 calls out of 182 give 0.5.
        BarImage.fillAmount = NowProgress * 1.0f / TotalNumber;
	}

    public void OnProgressDone()
	{
        m_IsPrepareReady = true;
        CheckDelay();
	}

    public void Dismiss()
	{
        ViewCanvasGroup.DOFade(0f, .5f).OnComplete(() => {

            m_IsDelayReady = false;
            m_IsPrepareReady = false;

            NowProgress = 0;
            BarImage.fillAmount = 0;
            CountdownBarImage.fillAmount = 0;

            ViewCanvasGroup.SetActive(false);
        });
    }

    public void CheckDelay()
	{
        if (!m_IsDelayReady || !m_IsPrepareReady)
		{
            return;
		}

        Dismiss();
    }

}
