// Stand-in for the handheld's barcode scanner device (the real one cannot be had here).
// Each line typed on the program's standard input is one scan.
using System;
using System.Threading;

namespace Scanner.InterfaceDevice
{
	/// <summary>
	/// A line becomes Done on the screens' UI thread while the bar is enabled and the scanner
	/// registered; otherwise it is dropped with a note on standard error.
	/// </summary>
	public class StdinScanner : IScanner
	{
		public event ActionReadScannerCodeHandler Done;

		private bool m_bOpen;
		private bool m_bRegistered;
		private SynchronizationContext m_uiContext;

		public StdinScanner()
		{
			Thread vlakno = new Thread(CtiVstup);
			vlakno.IsBackground = true;
			vlakno.Start();
		}

		public void EnableBar() { m_bOpen = true; }

		public void DisableBar() { m_bOpen = false; }

		public bool IsOpenBar() { return m_bOpen; }

		public void ErrorBeep() { Console.Error.WriteLine("scanner: beep"); }

		public void RegisteredEventScanner()
		{
			m_bRegistered = true;
			m_uiContext = SynchronizationContext.Current;
		}

		public void UnRegisteredEventScanner() { m_bRegistered = false; }

		/// <summary>
		/// One scan, on the UI thread.
		/// </summary>
		public void Scan(string szKod)
		{
			ActionReadScannerCodeHandler done = Done;
			if (!m_bOpen || !m_bRegistered || done == null)
			{
				Console.Error.WriteLine("scanner: off, dropped " + szKod);
				return;
			}
			done(this, new ActionReadScannerCodeEventArgs(szKod));
		}

		private void CtiVstup()
		{
			string szRadek;
			while ((szRadek = Console.In.ReadLine()) != null)
			{
				string szKod = szRadek.Trim();
				SynchronizationContext uiContext = m_uiContext;
				if (uiContext == null)
					Console.Error.WriteLine("scanner: no screen yet, dropped " + szKod);
				else
					uiContext.Post(delegate { Scan(szKod); }, null);
			}
		}
	}
}
