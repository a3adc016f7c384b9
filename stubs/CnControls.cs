// Stand-in for CnControls, the on-screen stick: GetAxis gives the stick's axes, which the start sets.
using System.Collections.Generic;

namespace CnControls
{
	public static class CnInputManager
	{
		public static readonly Dictionary<string, float> axes = new();

		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
	}
}
