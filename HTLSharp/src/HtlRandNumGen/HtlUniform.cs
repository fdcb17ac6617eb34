/*
 * Draws plain uniforms through the inherited next, and the constructor reinitializes the generator
 * the base class has already set up.
 */
namespace HTLSharp.HtlRandNumGen
{
	public class HtlUniform : HtlRandNumDist
	{
		//----------------------------------------------------------
		public HtlUniform() 
		{
			this.initialize(); return;
		}
		//----------------------------------------------------------
	}
}
