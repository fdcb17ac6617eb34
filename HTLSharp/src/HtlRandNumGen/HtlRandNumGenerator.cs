using System;
using System.Linq;
namespace HTLSharp.HtlRandNumGen
{
	/// <summary>
	/// Base for the generators. next() and nextStream() return 0.0 here, so real values come only
	/// from subclasses.
	/// </summary>
	public class HtlRandNumGenerator
	{
		protected double m_dblSeed;
		protected double[] m_arrDblBuffer = new double[128];
		/// <summary>
		/// One shared System.Random seeds every generator, so instances made in quick succession
		/// still get different seeds.
		/// </summary>
		public static Random m_seedGen = new Random();
		//----------------------------------------------------------
		public HtlRandNumGenerator() { initialize(); return; }
		/// <summary>
		/// Called from the base constructor, so a subclass override runs before the subclass
		/// constructor body.
		/// </summary>
		public virtual void initialize() { seedRand(); return; }
		//----------------------------------------------------------
		// random num generator function on the range [0, 1]
		public virtual double next() { return 0.0; }
		//----------------------------------------------------------
		//returns uniform rand number between 0 and 1 set from a buffer of 128 randoms
		//----------------------------------------------------------
		public virtual double nextStream() { return 0.0; }
		//----------------------------------------------------------
		//gets a number between 0,1 and ues it as a seed
		public virtual void Set_dblSeed(double dblNum) 
		{ 
			if(dblNum > 1.0 || dblNum < 0.0) { return; }
			// Maps [0, 1] onto 0..2^31; for example, 0.5 gives 1073741824. Values outside [0, 1]
			// are ignored, and a seed of 0 makes the LC generator reseed randomly.
			m_dblSeed = (Int64)(dblNum * 2147483648.0);
			nextStream();
		}
		//----------------------------------------------------------
		//returns a value from the buffer of 128 randoms
		//----------------------------------------------------------
		public double Get_dblStreamVal(Int32 index)
		{
			if(index < 0 || index > 127) { return -1.0; }
			return m_arrDblBuffer[index];
		}
		//----------------------------------------------------------
		public void seedRand()
		{ 
			Int32 i = HtlRandNumGenerator.m_seedGen.Next(); 
			// Random.Next returns 0 to Int32.MaxValue - 1, so the seed is never negative, though
			// it may be 0.
			m_dblSeed = i;
			return;
		}
		//----------------------------------------------------------
	}
}
