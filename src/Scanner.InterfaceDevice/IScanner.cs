using System;

namespace Scanner.InterfaceDevice
{
	public delegate void ActionReadScannerCodeHandler(object sender, ActionReadScannerCodeEventArgs e);

	/// <summary>
	/// Přečtený kód ze čtečky.
	/// </summary>
	public class ActionReadScannerCodeEventArgs : EventArgs
	{
		public ActionReadScannerCodeEventArgs(string szKod)
		{
			ScannerCode = szKod;
		}

		public string ScannerCode { get; private set; }
	}

	/// <summary>
	/// Čtečka čárových kódů terminálu. Done přichází jen při zapnuté čtečce (EnableBar) a po
	/// registraci u zařízení (RegisteredEventScanner).
	/// </summary>
	public interface IScanner
	{
		event ActionReadScannerCodeHandler Done;

		void EnableBar();

		void DisableBar();

		bool IsOpenBar();

		void ErrorBeep();

		void RegisteredEventScanner();

		void UnRegisteredEventScanner();
	}

	/// <summary>
	/// Vytváří čtečku zařízení; terminál má jedinou čtečku, kterou sdílí všechny formuláře.
	/// </summary>
	public class Scanner
	{
		private static IScanner s_scanner;

		public static IScanner CreateScanner()
		{
			if (s_scanner == null)
				s_scanner = new StdinScanner();
			return s_scanner;
		}
	}
}
