/*
 * Keeps one shared test node per registered name. Register builds that node once, and
 * CreateInstance hands back the same object for every request, cast to the requested type.
 */
using System;
using System.Collections.Generic;
namespace HTLSharp.HtlTest
{
	public static class HtlTestFactory
	{
		static readonly object _padlock = new object();
		static Dictionary<string, HtlTestNode> m_singletons = new Dictionary<string, HtlTestNode>();
		static HtlTestFactory() { return; }
		/// <summary>
		/// Registering a name twice throws ArgumentException from Dictionary.Add.
		/// </summary>
		public static void Register<TNew>(string name) where TNew : HtlTestNode, new() { m_singletons.Add(name, new TNew()); return; }

		public static T CreateInstance< T >(string name) where T : HtlTestNode, new()
		{
			if( m_singletons.ContainsKey( name ) == true )
			{
				Console.WriteLine( "Item found" );
				// A stored node that is not a T makes this cast throw InvalidCastException.
				T val = (T)m_singletons[ name ];
				return val;
			}
			// An unknown name gives null.
			return null;
		}
	};
}
