using System.Diagnostics;
using System.Threading;
using HTLSharp.HtlGUID;
using HTLSharp.HtlContainer;
namespace HTLSharp.HtlThread
{
	/// <summary>
	/// Spins on a flag and keeps no queue, so waiting callers are not served in order.
	/// </summary>
	public class HtlSpinLock
	{
		bool m_blnLocked = false;
		public int m_timeout = 1000;
		HtlThreadData m_objCurrThread = new HtlThreadData();
		HtlGUID128 m_objPassword = new HtlGUID128();
		/// <summary>
		/// Without a password argument a fresh GUID is made, so ForceUnlock needs the value
		/// returned by GetPassword.
		/// </summary>
		public HtlSpinLock() { m_objPassword = new HtlGUID128(); m_objPassword.CreateGUID(); return; }
		public HtlSpinLock(ref HtlGUID128 objPassword) { m_objPassword = new HtlGUID128(); m_objPassword = (HtlGUID128)objPassword.Clone(); return; }
		// ===============================================
		public HtlGUID128 GetPassword() { return m_objPassword; }
		// ===============================================
		public void Lock(ref HtlGUID128 objThreadID)
		{
			Stopwatch sw = new Stopwatch();
			sw.Start();
			// Waiting ends after m_timeout milliseconds (1000 by default), and the lock is then
			// taken even if it is still held. The flag is tested and set in one atomic step, so
			// two callers cannot both find it free.
			while (Interlocked.CompareExchange(ref m_blnLocked, true, false) && sw.ElapsedMilliseconds < m_timeout)
			{
				/* CPU Intensive operation - SPINNNING */
			}
			m_blnLocked = true;
			m_objCurrThread.m_objTGUID = objThreadID;
			sw.Stop();
			return;
		}
		// ===============================================
		public void ForceUnlock(ref HtlGUID128 objPassword)
		{
			if (m_objPassword == objPassword)
			{
				m_objCurrThread.Clear();
				m_blnLocked = false;
			}
			return;
		}
		// ===============================================
		public void Unlock(ref HtlGUID128 objReqThreadID)
		{
			if (m_objCurrThread.m_objTGUID == objReqThreadID)
			{
				m_objCurrThread.Clear();
				m_blnLocked = false;
			}
			return;
		}
		// ===============================================
	};
}
