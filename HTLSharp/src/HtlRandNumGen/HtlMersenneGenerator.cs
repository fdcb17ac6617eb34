using System;
namespace HTLSharp.HtlRandNumGen
{
	/// <summary>
	/// Mersenne Twister over 624 words. The words are stored in UInt64 but are kept to 32 bits.
	/// </summary>
	public class HtlMersenneGenerator : HtlRandNumGenerator
	{
		//----------------------------------------------------------
		static int n = 624, m = 397;
		/// <summary>
		/// The state and the position are static, so all instances share one sequence, and each
		/// initialize reseeds it for all of them.
		/// </summary>
		static UInt64[] state = new UInt64[n];
		static int p = 0;
		//----------------------------------------------------------
		public HtlMersenneGenerator() { return; }
		//----------------------------------------------------------
		public override void initialize()
		{
			seedRand(); //seed number-seedState stored here
			// The seed is scaled in UInt64 arithmetic, which wraps, and only the low 32 bits of the
			// scaled seed become the first state word.
			UInt64 i = (UInt64)m_dblSeed * 999999999999UL;
			state[0] = i & 0xFFFFFFFF; 
			for (int j = 1; j < n; j++)
			{
				// The product can exceed 32 bits in UInt64 arithmetic, so each word is masked back
				// to 32 bits.
				state[j] = 1812433253 * (state[j-1] ^ (state[j-1] >> 30)) + (UInt64)(j);
				state[j] &= 0xFFFFFFFF;
			}
			// Setting p to n makes the first next() regenerate the whole state.
			p = n; // force gen_state() to be called for next random number
			nextStream();
		}
		//----------------------------------------------------------
		public override void Set_dblSeed(double dblNum)
		{
			// The base only stores the seed, so the state is rebuilt from it as in initialize.
			if(dblNum > 1.0 || dblNum < 0.0) { return; }
			base.Set_dblSeed(dblNum);
			state[0] = ((UInt64)m_dblSeed * 999999999999UL) & 0xFFFFFFFF;
			for (int j = 1; j < n; j++)
			{
				state[j] = (1812433253 * (state[j-1] ^ (state[j-1] >> 30)) + (UInt64)(j)) & 0xFFFFFFFF;
			}
			p = n;
		}
		//----------------------------------------------------------
		public override double next()
		{
			if (p == n) gen_state(); // new state vector needed
			UInt64 x = state[p++];
			// Tempering of the 32-bit word. Scaling by 2^-32 maps the result into [0, 1).
			x ^= (x >> 11);
			x ^= (x <<  7) & 0x9D2C5680UL;
			x ^= (x << 15) & 0xEFC60000UL;
			UInt64 tempered  = (x ^ (x >> 18));
			m_dblSeed = tempered;
			return m_dblSeed * 2.3283064365386963E-10;
		}
		//----------------------------------------------------------
		protected void gen_state() // generate new state
		{
			// The three loops wrap the index i + m around the 624 words, and the last word twists
			// with the first.
			for (int i = 0; i < (n - m); i++) state[i] = state[i + m] ^ twist(state[i], state[i + 1]);
			for (int i = n - m; i < (n-1); i++) state[i] = state[i + m - n] ^ twist(state[i], state[i + 1]);
			state[n - 1] = state[m - 1] ^ twist(state[n - 1], state[0]);
			p = 0; // reset position
		}

		//----------------------------------------------------------
		private UInt64 twist(UInt64 u, UInt64 v)
		{
  			return ((u & 0x80000000UL) | (v & 0x7FFFFFFFUL)) >> 1 ^ ( (v & 1UL) != 0UL ? 0x9908b0dfUL : 0x0UL );
		}
		//----------------------------------------------------------
	}
}
