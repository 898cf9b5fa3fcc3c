/*
 * A flag-based lock. PseudoMutex holds a bool that logs each change once Debug gives it a name.
 * NonReentrantScope sets the bool when constructed and clears it on Dispose, for use in a using
 * block. Neither checks nor waits on the current state.
 */
using System;
using UnityEngine;

namespace ELMERIA
{
	class PseudoMutex
	{
		private bool m_debug = false;
		private string m_name;
		private bool locked = false;
		public bool Lock
		{
			get { return locked; }
			set
			{
				locked = value;
				if (m_debug) {
					UnityEngine.Debug.Log("Mutex '" + m_name + "' " + (locked ? "Locked." : "Unlocked."));
				}
			}
		}

		public void Debug(string name)
		{
			m_debug = true;
			m_name = name;
		}
	}

	class NonReentrantScope : IDisposable
	{
		private PseudoMutex m_mutex;
		public NonReentrantScope(PseudoMutex mutex)
		{
			m_mutex = mutex;
			m_mutex.Lock = true;
		}

		public void Dispose()
		{
			m_mutex.Lock = false;
		}
	}
}
