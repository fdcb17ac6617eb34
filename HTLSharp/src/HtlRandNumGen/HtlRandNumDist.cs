using System;
using System.Linq;
namespace HTLSharp.HtlRandNumGen
{
	/// <summary>
	/// Wraps a generator and maps its uniform output. Subclasses override next() to shape the
	/// distribution.
	/// </summary>
	public class HtlRandNumDist
	{
		protected HtlRandNumGenerator m_ptrRNG;
		protected double[] m_arrDblBuffer = new double[128];
		//----------------------------------------------------------
		public HtlRandNumDist() { createRNG("default"); }
		public void createRNG(string strName) 
		{ 
			// Any name other than the two generators and "default" gets the base
			// HtlRandNumGenerator, whose next() always returns 0.0.
			if(strName == "HtlLCGenerator")  { m_ptrRNG = new HtlLCGenerator(); m_ptrRNG.initialize();  }
			else if(strName == "HtlMersenneGenerator")  { m_ptrRNG = new HtlMersenneGenerator(); m_ptrRNG.initialize(); }
			else if(strName == "default") { m_ptrRNG = new HtlLCGenerator(); m_ptrRNG.initialize();  }
			else { m_ptrRNG = new HtlRandNumGenerator(); m_ptrRNG.initialize(); }
		}
		public void initialize() { if(m_ptrRNG == null) { return; }  m_ptrRNG.initialize(); }
		//----------------------------------------------------------
		// random num generator function on the range [0, 1]
		public virtual double next()
		{
			// -1.0 marks a missing generator because it lies outside [0, 1].
			if(m_ptrRNG == null) { return -1.0; }
			return m_ptrRNG.next();
		}
		//----------------------------------------------------------
		//returns uniform rand number between 0 and 1 set from a buffer of 128 randoms
		//----------------------------------------------------------
		public double nextStream()
		{
			// The buffer is filled through the virtual next(), so it holds this distribution's
			// values. The index is drawn from the generator's uniform before the buffer is refilled.
			Int32 i = (Int32)(m_ptrRNG.next() * 128);
			for(Int32 j = 0; j < 128; j++)
			{
				m_arrDblBuffer[j] = next();
			}
			return m_arrDblBuffer[i];
		}
		//----------------------------------------------------------
		//returns a value from the buffer of 128 randoms
		//----------------------------------------------------------
		public double Get_dblStreamVal(Int32 index)
		{
			// Only indices 0 to 127 are valid. The buffer holds zeros until nextStream has run.
			if(index < 0 || index > 127) { return -1.0; }
			return m_arrDblBuffer[index];
		}
		//----------------------------------------------------------
		//returns an integer on the range [A, B]
		//----------------------------------------------------------
		public Int32 intNextAB(Int32 A, Int32 B)
		{
			double x0 = next();
			// Each of the B - A + 1 integers takes an equal share of [0, 1). For [1, 3], each comes
			// up a third of the time.
			Int32 x1 = Convert.ToInt32(Math.Floor(x0 * (B - A + 1) + A));
			return x1;
		}
		//gets a number on the range [A, B]
		public float sngNextAB(float A, float B) 
		{ 
			double x0 = next();
			// Uses the virtual next(), so in a subclass this scales the distribution's value and
			// not a uniform.
			float x1 = (float)(x0 * (B - A) + A);
			return x1;
		}
		//gets a number on the range [A, B]
		private double dblNextAB(double A, double B) 
		{ 
			double x0 = next();
			double x1 = (x0 * (B - A) + A);
			return x1;
		}
		//----------------------------------------------------------
	}
}
