/*
 * Draws Poisson counts by multiplying uniform draws until the running product falls below
 * e^-lambda. The number of factors taken before that point is the sample. Mean and variance both
 * equal lambda, and density gives the probability for the nearest whole count.
 */
using System;
namespace HTLSharp.HtlRandNumGen
{
	class HtlPoisson : HtlRandNumDist
	{
		//lambda greater than 0.0001
		public double m_dblLambda = 1.0;
		//----------------------------------------------------------
		public override double next()
		{
			double exp_multiplicative = 1.0;
			double k = 0.0;
			bool b1 = false;
			// With lambda = 1, L ≈ 0.368.
			double L = Math.Exp( -this.m_dblLambda );

			do
			{
				b1 = false;
				double x0 = m_ptrRNG.next();
				exp_multiplicative *= x0;
				// With draws 0.9, 0.5 and 0.7, the products are 0.9, 0.45 and 0.315, so the result
				// is 2. This return is the only way out of the loop.
				if(exp_multiplicative < L) { b1 = true; return k; }
				k += 1.0;
			}while(b1==false);
			return k;
		}
		// ===============================================
		public double mean() { return m_dblLambda; }
		// ===============================================
		public double variance() { return m_dblLambda; }
		// ===============================================
		public double density(double x) 
		{ 
			double rp_y;
			if(x<0) { return 0;}
			// x is rounded to the nearest count, so density(2.4) uses 2.
			int i = (int)Math.Round(x);
			// With lambda = 1 and i = 2, this gives e^-1 / 2 ≈ 0.184.
			rp_y = (Math.Exp(-m_dblLambda) * Math.Pow(this.m_dblLambda,i))/(Factorial(i) );
			return rp_y; 
		}
		// ===============================================
		private double Factorial(int intX)
		{
			// An input of 0 skips the loop and returns 1, which is the value of 0!.
			if(intX < 0) { return 0; }
			double ret = 1.0;
			int i = intX;
			while(i >= 1)
			{
				ret *= i;
				i--;
			}
			return ret;
		}
		// ===============================================
	};
}
