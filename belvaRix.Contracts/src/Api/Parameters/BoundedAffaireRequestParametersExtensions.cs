using System;

namespace belvaRix.Contracts.Api.Parameters
{
	public static class BoundedAffaireRequestParametersExtensions
	{
		/// <summary>
		/// A null `bnd` returns 0. A non-zero `DiscreteZoom` wins. Otherwise `Zoom` is rounded up,
		/// so 12.2 gives 13.
		/// </summary>
		public static int DiscreteZoomCompat(this IBoundedAffaireRequestParameters bnd)
		{
			if (bnd == null)
				return default;
			return bnd.DiscreteZoom != default
				? bnd.DiscreteZoom
				: (int)Math.Ceiling(bnd.Zoom);
		}
	}
}
