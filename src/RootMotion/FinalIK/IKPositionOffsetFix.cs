using UnityEngine;

namespace RootMotion.FinalIK {
	/// <summary>
	/// Applies IK solver offsets at late update instead of at FixedUpdate. This is meant for fixing mismatching IK offsets in VR, not to be used in normal FinalIK setup.
	/// </summary>
	public class IKPositionOffsetFix: MonoBehaviour {
		
		/// <summary>
		/// Reference to the FullBodyBipedIK component.
		/// </summary>
		public FullBodyBipedIK fullBody;
		
		/// <summary>
		/// Limbs to update IK for.
		/// </summary>
		public LimbIK[] limbs;

		private bool updateFrame;

		/// <summary>
		/// Disabled components skip their own updates, so the solvers run only from LateUpdate
		/// below.
		/// </summary>
		void Start() {
			fullBody.Disable();
			foreach (LimbIK limb in limbs) limb.Disable();
		}

		void FixedUpdate() {
			updateFrame = true;
		}
		
		void LateUpdate () {
			// Solves at most once per frame, and only in frames with at least one physics step.
			if (updateFrame) {
				fullBody.solver.Update ();

				foreach (LimbIK limb in limbs) limb.solver.Update();

				updateFrame = false;
			}
		}
	}
}
