/*
 * Produces uniforms with an integer recurrence held in m_dblSeed. k = j / 127773, then j becomes
 * 16807·(j − k·127773) − 2836·k, and 2147483647 is added when the result is not positive. The
 * state is scaled to a double below 1, and nextStream uses it to fill the 128-entry buffer.
 */
using System;
using System.Linq;
namespace HTLSharp.HtlRandNumGen
{
	public class HtlLCGenerator : HtlRandNumGenerator
	{
		//----------------------------------------------------------
		public HtlLCGenerator() 
		{ return; }

		/// <summary>
		/// Reseeds from the shared System.Random and then fills the buffer, so the state is
		/// positive before it is used.
		/// </summary>
		public override void initialize()
		{
			seedRand();
			nextStream();
		}
		
		//----------------------------------------------------------
		//returns uniform rand number between 0 and 1
		//----------------------------------------------------------
		public override double next()
		{
			Int64 j;
			Int64 k;
			// A seed of zero or below triggers a reseed, because the recurrence needs a positive
			// state.
			if(m_dblSeed <= 0) { initialize(); }
			j = (Int64)this.m_dblSeed;
			k = j / 127773;
			// With seed 1, k is 0 and j becomes 16807, so next returns 16807 · 4.656612875E-10 ≈
			// 7.8E-6.
			j = (16807 * (j-(k*127773))) - (2836 * k);
			// Adding this back keeps the state positive, so the returned value is always greater
			// than 0.
			if(j <= 0) { j += 2147483647; }
			m_dblSeed = j;
			return m_dblSeed * 4.656612875E-10;
		}
		//----------------------------------------------------------
		//returns uniform rand number between 0 and 1 set from a buffer of 128 randoms
		//----------------------------------------------------------
		public override double nextStream()
		{
			if(m_dblSeed <= 0) { seedRand(); }
			// The index is taken before the refill, so it picks a slot in the freshly generated
			// buffer. For example, a draw of 0.5 gives index 64.
			Int32 i = (Int32)(next() * 128);
			for(Int32 j = 0; j < 128; j++)
			{
				m_arrDblBuffer[j] = next();
			}
			return m_arrDblBuffer[i];
		}
		//----------------------------------------------------------
	}
}
