/*
 * Draws exponential values by feeding the generator's uniform draw into a logarithm. Beta is the
 * mean, and mean, variance and density return the closed forms that match it.
 */
using System;
namespace HTLSharp.HtlRandNumGen
{
	public class HtlExponential : HtlRandNumDist
	{
		public double m_dblBeta = 1.0;
		private double PI = 3.141592502593994;
		//----------------------------------------------------------
		public HtlExponential() { return; }
		//----------------------------------------------------------
		public override double next()
		{
			//maps originating uniform's values to special ranges and function values
			double x0, x1;
			x0 = m_ptrRNG.next();
			// With beta = 2 and x0 = 0.5, this gives -2 · ln 0.5 ≈ 1.386. A smaller x0 gives a
			// larger result.
			x1 = (-1 * m_dblBeta) * ( Math.Log(x0)  );
			return x1;
		}
		// ===============================================
		public double mean() { return m_dblBeta; }
		// ===============================================
		public double variance() { return m_dblBeta * m_dblBeta; }
		// ===============================================
		public double density(double x) 
		{ 
			double rp_y;
			// At x = 0 the density is 1/beta. Negative x is not rejected.
			rp_y = ( 1.0 / m_dblBeta ) * Math.Exp( ( (-1.0 * x)/m_dblBeta ) );
			return rp_y; 
		}
		// ===============================================
	};
}
