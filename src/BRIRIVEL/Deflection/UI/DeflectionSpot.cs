/*
 * Makes a spot shake along its anchored position without end using DOTween. Each shake picks a
 * random vibrato, and when it completes the spot snaps back to the position captured in Start
 * before the next shake begins.
 */
using UnityEngine;
using DG.Tweening;

namespace BRIRIVEL.Deflection.UI{
	public class DeflectionSpot : MonoBehaviour {

		//shake
		[Header("shake")]
		public float ShakeDuration = 5f;
		public Vector3 ShakeStrength = new Vector3(1f,0f,0f);
		public int ShakeVibrato = 1;

		//comp
		public RectTransform SpotRect;

		Vector2 m_OriPos;


		void Start () {
			m_OriPos = SpotRect.anchoredPosition;
			RandomShake();
		}
		#region shake

		void RandomShake(){
			// The integer Random.Range excludes its upper bound, so the vibrato is 1 to 4.
			ShakeVibrato = Random.Range(1,5);
			SpotRect.DOShakeAnchorPos(ShakeDuration,ShakeStrength,ShakeVibrato,90,false,true).OnComplete(()=>{
				// Restoring the captured position means every cycle starts from the same place.
				SpotRect.anchoredPosition = m_OriPos;
				RandomShake();
			});
		}

		#endregion
	}
}
