/*
 * Keeps a target value on a 0..100 scale and shows it in ValueText. Each button click adds twice
 * its amount to the target. Enter sends the target divided by 1000 to the delegate.
 * UpdateDegreeText shows a degree supplied from elsewhere, with one decimal place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRIVEL.Deflection.UI{
	public class DeflectionTemperatureController : MonoBehaviour {

		public Text ValueText;
		public Text DegreeText;
		float m_TargetValue;

		IDeflectionInteractItemDelegate m_Delegate;

		public void Init(IDeflectionInteractItemDelegate d,float lastValue){
			m_Delegate = d;
			// lastValue is the saved target on the 0..100 scale, clamped to it.
			UpdateValueText(lastValue);
		}


		public void HandleUpdateValueClick(float v){
			// For example, a click of 5 adds 10, and a target of 95 would become 105, which
			// UpdateValueText then clamps to 100.
			v *= 2;
			m_TargetValue += v;
			UpdateValueText(m_TargetValue);
			BRIRIVELDebug.Log(string.Format("Click update degree button {0}, and now target degree is {1}",v,m_TargetValue),true);
		}
	
		public void HandleEnterClick(){
			// For example, a target of 100 is sent as 0.1.
			m_Delegate?.UpdateTargetHeatDegree(m_TargetValue/1000f);
		}

		void UpdateValueText(float v){
			v = Mathf.Clamp(v,0,100);
			// Storing the clamped value keeps m_TargetValue within 0..100, however many clicks
			// come in.
			m_TargetValue = v;
			ValueText.text = v.ToString();
		}

		public void UpdateDegreeText(float d){
			DegreeText.text = d.ToString("f1");
		}

		
		
	}
}
