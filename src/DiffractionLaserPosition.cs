/*
 * Acts as a trigger slot that takes the first laser-tagged collider entering it and passes that
 * laser this slot's Rect; when a laser of the held type leaves, it clears that link and reports no
 * laser and experiment off to the controller given to Init. DoChangeType reports the held laser's
 * type and needs a laser to be held.
 */
using UnityEngine;

using BRIRIVEL;
using BRIRIVEL.Diffraction.UI;
using BRIRIVEL.Diffraction.Controller;

using static BRIRIVEL.BRIRIVELConst;

public class DiffractionLaserPosition : MonoBehaviour
{
    public RectTransform                Rect;

    private DiffractionLaserItem        m_CurLaser;
    private IDiffractionController      m_DController;

    public void Init(IDiffractionController c)
	{
        m_DController = c;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
        if (m_CurLaser != null)
		{
            return;
        }

        if (TAG_LASER.Equals(other.gameObject.tag))
		{
            m_CurLaser = other.GetComponent<DiffractionLaserItem>();
            m_CurLaser.LaserRect = Rect;
        }
	}

	private void OnTriggerExit2D(Collider2D other)
	{
        if (TAG_LASER.Equals(other.gameObject.tag))
        {
            var laser = other.GetComponent<DiffractionLaserItem>();
            // The leaving laser is matched by Type, not by instance.
            if (m_CurLaser != null && m_CurLaser.Type == laser.Type)
			{
                m_CurLaser.LaserRect        = null;

                m_DController.UpdateCurrentLaser(DiffractionLaserType.None);
                m_DController.UpdateCurrentExperimentIsOn(false);

                BRIRIVELDebug.Log(string.Format("Uninstall the laser {0}, so now experiment state is OFF", m_CurLaser.Type));
                m_CurLaser = null;
            }
        }
	}

    public void DoChangeType()
	{
        m_DController.UpdateCurrentLaser(m_CurLaser.Type);
	}
}
