/*
 * Fires OnHoldInputActivated once, after Active has stayed true for TimeToActivate seconds, and
 * shows progress through a material _Cutoff value. Clearing Active resets the timer and rearms the
 * event.
 */
using UnityEngine;

namespace Utils.UI
{
	public class HoldInput : MonoBehaviour
	{
		public delegate void AcivatedHoldInput(object sender); //Delegate
		public event AcivatedHoldInput OnHoldInputActivated; //Event
		
		private bool active;
		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				active = value;
			}
		}

		public float TimeToActivate;
		private float holdInputTime;

		private bool fired;

		private void Action()
		{
			if (!fired)
			{
				fired = true;
				if (OnHoldInputActivated != null)
				{
					OnHoldInputActivated(this);
				}
			}
		}



		void Update()
		{
			if (active)
			{
				HoldButton ();
			}
			else
			{
				ResetInputTime ();
				fired = false;
			}
			UpdateRepresentation ();
		}

		void HoldButton()
		{
			// The frame that reaches the threshold only adds time, so Action runs on the next
			// frame that is still held.
			if (holdInputTime < TimeToActivate)
			{
				holdInputTime += Time.deltaTime;
			}
			else
			{
				Action ();
			}
		}

		void ResetInputTime()
		{
			holdInputTime = 0f;

		}

		void UpdateRepresentation()
		{
			if (GetComponent<Renderer> () != null)
			{
				// Cutoff falls from 1.001 with no hold to 0.001 when the hold is complete; with
				// TimeToActivate 2 and 0.5 seconds held it is 0.751.
				GetComponent<Renderer> ().material.SetFloat ("_Cutoff", Mathf.InverseLerp (TimeToActivate, 0f, holdInputTime) + 0.001f);
			}
			if (GetComponent<UnityEngine.UI.Image> () != null)
			{
				GetComponent<UnityEngine.UI.Image> ().material.SetFloat ("_Cutoff", Mathf.InverseLerp (TimeToActivate, 0f, holdInputTime) + 0.001f);
			}
		}
	}
}
