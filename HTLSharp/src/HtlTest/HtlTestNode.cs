/*
 * Builds a tree of test nodes, each with five overridable stage hooks. PerformTest runs a node's
 * stages in order, then runs its children recursively in the order they were added, and folds
 * every result into one code. Children are kept in a list and found by m_strTestName or by index.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using HTLSharp.HtlBase;
namespace HTLSharp.HtlTest
{
	public class HtlTestNode : HtlBase.HtlBase
	{
		//flow
		//actual executable code is done through these 
		/*
		Derived test classes should overide these with really what the test does
		 */
		public HtlTestNode m_ptrParent = null;
		/// <summary>
		/// This is the key for the name-based lookups and deletes. Names are not checked for
		/// uniqueness, so those methods act on the first match in insertion order.
		/// </summary>
		public string m_strTestName = string.Empty;
		public string m_strTestDescription = string.Empty;
		public Int32 m_intResultCode = 1;
		public string m_strErrorCode = string.Empty;
		/// <summary>
		/// The order in this list is the order in which PerformTest runs the children.
		/// </summary>
		protected List< HtlTestNode > m_arrPtrNodes = new List< HtlTestNode >();
		//--------------------------------------------------------------------------
		public virtual string GetResultCode(Int32 code)
		{
			string retString = string.Empty;
			// Codes 1 and 0 both map to "NULL SUCCESS". Positive codes other than 1 give an empty
			// string.
			if(code == 1) { retString = "NULL SUCCESS";	}
			if(code == 0) { retString = "NULL SUCCESS";	}			
			if(code < 0) { retString = "GENERAL FAILURE";	}		
			return retString;
		}
		//--------------------------------------------------------------------------
		public void AddNode(ref HtlTestNode newNode)
		{
			// The child is stored as given, with no duplicate or null check, and its m_ptrParent
			// is not set. A null child makes later lookups and PerformTest throw
			// NullReferenceException.
			m_arrPtrNodes.Add(newNode);
			return;
		}
		//--------------------------------------------------------------------------
		public Int32 DeleteNode(string strName)
		{
			Int32 intCountM = m_arrPtrNodes.Count;
			// The comparison is ordinal and case-sensitive. Only the first match is removed and 1
			// is returned; no match returns 0.
			for(Int32 i = 0; i < intCountM; i++)
			{
		     	if( strName == m_arrPtrNodes.ElementAt( i ).m_strTestName )
				{
					m_arrPtrNodes.RemoveAt(i);
					return 1;
				}
			}
			return 0;
		}
		//--------------------------------------------------------------------------
		public Int32 DeleteNode(Int32 index)
		{
				// An out-of-range index returns 0 and leaves the list as it is.
				if(index >=0 && index < m_arrPtrNodes.Count)
				{
					m_arrPtrNodes.RemoveAt(index);
					return 1;
				}
			return 0;
		}
		//--------------------------------------------------------------------------
		public Int32 DeleteAllNodes()
		{
			// This returns 1 even when the list is already empty.
			m_arrPtrNodes.Clear();
			return 1;
		}
		//--------------------------------------------------------------------------
		public Int32 CountNodes() { return m_arrPtrNodes.Count; }
		public bool HasNodes() { return m_arrPtrNodes.Count > 0; }
		public bool DoesNodeExist(string strName)
		{
			Int32 intCountM = m_arrPtrNodes.Count;
			for(Int32 i = 0; i < intCountM; i++)
			{
		     	// This is a linear, ordinal and case-sensitive match on the test name.
		     	if( strName == m_arrPtrNodes.ElementAt( i ).m_strTestName )
				{
					return true;
				}
			}
			return false;
		}
		//--------------------------------------------------------------------------
		public HtlTestNode GetNode(string strName)
		{
			Int32 intCountM = m_arrPtrNodes.Count;
			for(Int32 i = 0; i < intCountM; i++)
			{
		     	// The first child with the name is returned, or null if none has it.
		     	if( strName == m_arrPtrNodes.ElementAt( i ).m_strTestName )
				{
					return m_arrPtrNodes.ElementAt( i );
				}
			}
			return null;
		}
		//--------------------------------------------------------------------------
		public HtlTestNode GetNode(Int32 index)
		{
			if(index >= 0 && index < m_arrPtrNodes.Count)
			{
				return m_arrPtrNodes.ElementAt( index );
			}
			return null;
		}
		//--------------------------------------------------------------------------
		public HtlTestNode AtNode(Int32 index)
		{
			// This behaves exactly like GetNode(Int32).
			if(index >= 0 && index < m_arrPtrNodes.Count)
			{
				return m_arrPtrNodes.ElementAt( index );
			}
			return null;
		}
		//--------------------------------------------------------------------------
		public Int32 PerformTest()
		{
			// Results are combined with bitwise AND starting from 1, so the total is 1 only if
			// every stage and every child returns an odd value. For example, stages returning 1,
			// 1, 1, 1, 3 give 1, while any 0, 2 or negative failure code gives 0. The base stages
			// return 0, so a node that overrides none of them yields 0.
			Int32 intRetCode = 1;
			// Clamping to 0 keeps negative codes from passing. Without it, -1, which has all bits
			// set, would AND with 1 and leave 1.
			intRetCode &= Math.Max(SetupTest(), 0);
			intRetCode &= Math.Max(PreProcessTest(), 0);
			intRetCode &= Math.Max(RunTest(), 0);
			intRetCode &= Math.Max(PostProcessTest(), 0);
			intRetCode &= Math.Max(ClearTest(), 0);
			Int32 iCount = 0;
			Int32 intCountM = m_arrPtrNodes.Count;
			for(iCount = 0; iCount < intCountM; iCount++)
			{
				// A child's PerformTest can only return 0 or 1, so it needs no clamp. Every stage
				// and child still runs after an earlier failure.
				intRetCode &= m_arrPtrNodes.ElementAt( iCount ).PerformTest();
			}
			return intRetCode;
		}
		//--------------------------------------------------------------------------
		public virtual Int32 SetupTest()
		{
			// The base stages return 0, so overrides must return an odd value such as 1 for the
			// node to pass.
			return 0;
		}
		//--------------------------------------------------------------------------
		public virtual Int32 PreProcessTest()
		{
			return 0;
		}
		//--------------------------------------------------------------------------
		public virtual Int32 RunTest()
		{
			return 0;
		}
		//--------------------------------------------------------------------------
		public virtual Int32 PostProcessTest()
		{
			return 0;
		}
		//--------------------------------------------------------------------------
		public virtual Int32 ClearTest()
		{
			return 0;
		}
		//--------------------------------------------------------------------------
	}
}
