/*
 * Links a deflection view to the saved settings in DeflectionDefaultManager. The constructor reads
 * the stored type, heat value and heat degree, passes them to the view through Init, and keeps the
 * type. The view then calls back into the controller for on/off clicks and heat changes. Degree
 * updates are saved through the manager and re-raised through OnHeatDegreeChange, while value
 * updates are only saved. Static helpers convert between value and degree on a linear scale.
 */
using UnityEngine;
using BRIRIVEL.Deflection.View;
using BRIRIVEL.Event;
using BRIRIVEL.Deflection.Manager;

namespace BRIRIVEL.Deflection.Controller{
	public class DeflectionController : IDeflectionController{

		//data
		static readonly float START_HEAT_DEGREE = 27f;
		static readonly float HEAT_RATIO = 50f;

		DeflectionView m_View;
		bool m_IsOn;
		DeflectionType m_Type;

		public static DeflectionController Create(DeflectionView view){
			return new DeflectionController(view);
		}

		private DeflectionController(DeflectionView view){
			m_Type = (DeflectionType)DeflectionDefaultManager.Instance.GetDeflectionType();

			float v = DeflectionDefaultManager.Instance.GetHeatValue();
			float d = DeflectionDefaultManager.Instance.GetHeatDegree();
			BRIRIVELDebug.Log(string.Format("Finish init and now degree is {0}",d),true);

			m_View = view;
			m_View.Init(this,d,v,m_Type);

			switch(m_Type){
			case DeflectionType.A:
					break;
			case DeflectionType.B:
					break;
			case DeflectionType.C:
					// This event fires inside the constructor, so only handlers attached during
					// m_View.Init can receive this initial degree.
					OnHeatDegreeChange?.Invoke(d);
					break;
			case DeflectionType.D:
					break;
			default:
					break;
			}
		}

		public event BoolEvent OnExperimentIsOn;
		public event FloatEvent OnHeatDegreeChange;

		public void OnExperimentBtnClick(){
			// m_IsOn starts false, so the first click turns the experiment on.
			m_IsOn = !m_IsOn;
			OnExperimentIsOn?.Invoke(m_IsOn);
			BRIRIVELDebug.Log(string.Format("Click On/Off btn, now experiment state is {0}",m_IsOn),true);
		}

		//interact
		public void UpdateHeatDegree(float d){
			DeflectionDefaultManager.Instance.UpdateHeatDegree(d);
			OnHeatDegreeChange?.Invoke(d);
		}

		public void UpdateHeatValue(float v){
			DeflectionDefaultManager.Instance.UpdateHeatValue(v);
		}

		public static float HeatValueToDegree(float v){
			// For example, v = 0.5 gives 27 + 0.5 * 50 = 52, and HeatDegreeToValue(52) returns
			// 0.5.
			return START_HEAT_DEGREE + v * HEAT_RATIO;
		}

		public static float HeatDegreeToValue(float d){
			return (d - START_HEAT_DEGREE) / HEAT_RATIO;
		}

		
		
	}
}
