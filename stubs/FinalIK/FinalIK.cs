// Stand-in for Final IK's FullBodyBipedIK and LimbIK: no IK math, each solver only counts its solves.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
	[Serializable]
	public class IKSolver
	{
		public int solveCount;

		public void Update() { solveCount++; }
	}

	public abstract class IK : MonoBehaviour
	{
		public IKSolver solver = new IKSolver();

		// Turns the component off, so that a script solves it itself.
		public void Disable() { enabled = false; }

		// While enabled the component solves itself once a frame.
		protected void LateUpdate() { solver.Update(); }
	}

	public class FullBodyBipedIK : IK { }

	public class LimbIK : IK { }
}
