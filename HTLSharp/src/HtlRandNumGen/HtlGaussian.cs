/*
 * Draws normal values by turning two uniform draws into a standard normal with the Box–Muller
 * formulas, then scaling by sigma and shifting by the mean. The density helper evaluates the
 * matching bell curve.
 */
using System;
namespace HTLSharp.HtlRandNumGen
{
	public class HtlGaussian : HtlRandNumDist
	{
		public double m_dblMean = 0.0;
		public double m_dblSigma = 1.0;
		//----------------------------------------------------------
		public HtlGaussian() { return; }
		//----------------------------------------------------------
		public override double next()
		{
			double z0, z1;
			double rp_y;
			//box-muller transform
			double PI = 3.1415928;
			// U1 goes into a logarithm, so a zero draw would make the radius infinite.
			double U1 = m_ptrRNG.next();
			double U2 = m_ptrRNG.next();
			// With U1 ≈ 0.6065, -2·ln U1 ≈ 1, and with U2 = 0, cos is 1, so z0 ≈ 1. With mean 10
			// and sigma 2, the result is then 12.
			z0 = Math.Sqrt( ( -2.0 * Math.Log(U1) ) ) * Math.Cos( 2.0 * PI * U2);
			z1 = Math.Sqrt( ( -2.0 * Math.Log(U1) ) ) * Math.Sin( 2.0 * PI * U2);
			double x = 0.0 + (z0 * 1.0);
			// A standard normal value is scaled by sigma and shifted by the mean.
			rp_y = m_dblMean + (x * m_dblSigma);
			return rp_y;
		}
		// ===============================================
		private double mean() { return m_dblMean; }
		// ===============================================
		private double variance() { return m_dblSigma * m_dblSigma; }
		// ===============================================
		private double density(double x) 
		{ 
			//uses mean, sigma
			double rp_y;
			double PI = 3.1415928;
			// At x = mean the exponent is 0, so for sigma = 1 the density is 1/√(2π) ≈ 0.399.
			rp_y = (1.0/(m_dblSigma * (Math.Sqrt(2.0 * PI ))) ) * (Math.Exp(-1.0 * (Math.Pow(x - m_dblMean, 2.0 ) ) / (2.0 * ( Math.Pow(m_dblSigma, 2.0) ) ) ) );
			return rp_y; 
		}
		// ===============================================
	};
}
