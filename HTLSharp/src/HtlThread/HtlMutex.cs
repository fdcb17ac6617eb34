/*
 * Hands a lock to callers in arrival order, using caller-supplied GUIDs. Lock puts the caller's ID
 * on a queue and spins until that ID is at the head, waiting while the held flag is set. The
 * holder's entry stays at the head until Unlock, called with the same ID, or ForceUnlock, called
 * with the password, removes it and clears the flag.
 */
using System.Threading;
using HTLSharp.HtlGUID;
using HTLSharp.HtlContainer;
namespace HTLSharp.HtlThread
{
	public class HtlMutex
	{
		volatile bool m_blnLocked = false;
		HtlThreadData m_objCurrThread = new HtlThreadData();
		HtlGUID128 m_objPassword = new HtlGUID128();
		HtlQueue<HtlGUID128> m_objTQueue = new HtlQueue<HtlGUID128>();
		// ===============================================
		public HtlMutex() { m_blnLocked = false; m_objPassword.SetNull(); return; }
		/// <summary>
		/// The password is cloned, so later changes to the caller's object do not affect it.
		/// </summary>
		public HtlMutex(ref HtlGUID128 objPassword) { m_blnLocked = false; m_objPassword = (HtlGUID128)objPassword.Clone(); return; }
		public HtlGUID128 GetPassword() { return m_objPassword; }
		// ===============================================
		public void Lock(ref HtlGUID128 objThreadID)
		{
			m_objTQueue.Enqueue(objThreadID);
			HtlGUID128 objTNext = m_objTQueue.Peek();
			while (objThreadID != objTNext)
			{
				objTNext = m_objTQueue.Peek();
				// A null entry at the head is dequeued so the queue keeps moving.
				if (objTNext == null)
				{
					m_objTQueue.Dequeue();
				}

				// This busy-waits while the current holder keeps the flag set.
				while (m_blnLocked) { }
			}
			m_blnLocked = true;
			// The ID is recorded so Unlock can check the caller against it.
			m_objCurrThread.m_objTGUID = objThreadID;
			return;
		}
		// ===============================================
		public void ForceUnlock(ref HtlGUID128 objPassword)
		{
			if (m_objPassword == objPassword)
			{
				// This removes the head entry whoever holds the lock, and it does nothing if the
				// password differs.
				m_objTQueue.Dequeue();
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
				// The holder's entry is still at the head, so removing it lets the next waiter's
				// ID reach the front.
				m_objTQueue.Dequeue();
				m_objCurrThread.Clear();
				m_blnLocked = false;
			}
			return;
		}
		// ===============================================
	};
}
