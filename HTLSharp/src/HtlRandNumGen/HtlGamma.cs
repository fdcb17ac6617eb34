/*
 * Draws gamma-style values by rejection. Each pass takes two uniforms, uses the first to propose y
 * and the second to accept or reject it, and repeats until a proposal is accepted. The mean is
 * alpha·beta and the variance is alpha·beta².
 */
using System;
namespace HTLSharp.HtlRandNumGen
{
	public class HtlGamma : HtlRandNumDist
	{
		public double m_dblAlpha = 1.0;
		public double m_dblBeta = 1.0;
		//----------------------------------------------------------
		public HtlGamma() { return; }
		//----------------------------------------------------------
		public override double next()
		{
			bool b1=false;
			double x0, x1, y;
			double rp_y;
			// There is no limit on the number of passes; the loop runs until the acceptance test
			// passes.
			do
			{
				b1 = false;
				x0 = m_ptrRNG.next();
				x1 = m_ptrRNG.next();
				double sum = m_dblBeta * x0;
				// The proposal branch depends on whether beta·x0 exceeds 1.
				if(sum > 1.0)
				{
					// With alpha = 1, beta = 2 and x0 = 0.75, sum is 1.5 and y = -ln(0.5) ≈ 0.693.
					// The test bound y^0 is 1, so the draw is always accepted.
					y = -1.0 * Math.Log( (m_dblBeta - sum)/m_dblAlpha );
					if(x1 <= Math.Pow(y, m_dblAlpha - 1.0) ) { b1 = true; }
				}
				else
				{
					// With alpha = 1 and sum = 0.5, y = 0.5 and it is accepted when x1 ≤ e^-0.5 ≈
					// 0.607.
					y = Math.Pow(sum, (1.0/m_dblAlpha));
					if(x1 <= Math.Exp(-y) ) { b1 = true; }
				}
			}while(b1==false);
			rp_y = y;
			return rp_y;
		}
		// ===============================================
		public double mean() { return m_dblAlpha * m_dblBeta; }
		// ===============================================
		private double variance() { return m_dblAlpha * ( m_dblBeta * m_dblBeta); }
		// ===============================================
		private double density(double x) 
		{ 
			double rp_y = 1.0;
			return rp_y; 
		}
		// ===============================================
	};
}
