using System;
using HTLSharp.HtlGUID;
namespace HTLSharp.HtlThread
{
	public class HtlThreadData
	{
		public HtlGUID128 m_objTGUID = new HtlGUID128();
		public uint m_ptrWinHandle;
		public Int32 m_ptrWinAddr;
		public HtlThreadState m_objState;
		public HtlPriority m_objPriority;
		public Int32 m_intRetCode;
		public UInt32 m_intStackSize;
		// ====================================================================
		public HtlThreadData()
		{
			// Clear drops the ID, so a new GUID must be created after it for each instance to get
			// its own ID.
			Clear();
			m_objTGUID = new HtlGUID128();
			return;
		}
		// ====================================================================
		public void Clear()
		{
			// Clear leaves m_objPriority as it is. The ID is dropped, not nulled in place, because
			// the object held may be the ID object a caller passed to Lock.
			m_objTGUID = null;
			m_ptrWinHandle = 0;
			m_ptrWinAddr = 0;
			m_objState = HtlThreadState.ThreadStopped;
			m_intRetCode = 0;
			m_intStackSize = 0;
		}
		// ====================================================================
		public enum HtlPriority
		{
			IdlePriority = 0,
			LowestPriority = 1,
			LowPriority = 2,
			NormalPriority = 3,
			HighPriority = 4,
			HighestPriority = 5,
			/// <summary>
			/// The values are not contiguous: 6, 7 and 9 are unused.
			/// </summary>
			TimeCriticalPriority = 8,
			InheritPriority = 10
		};
		// ====================================================================
		public enum HtlThreadState
		{
			/// <summary>
			/// Negative states mean the thread ended abnormally; zero is what Clear sets.
			/// </summary>
			ThreadCrash = -2,
			ThreadTerminated = -1,
			ThreadStopped = 0,
			ThreadPaused = 1,
			ThreadWaiting = 2,
			ThreadRunning = 3,
			ThreadFinished = 4,
			ThreadExitedNormal = 5
		};
		// ====================================================================
	}
}
