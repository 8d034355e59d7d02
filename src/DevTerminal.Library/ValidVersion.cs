using System;
using System.Reflection;

using CallWebServicesProject;

namespace DevTerminal.Library
{
	/// <summary>
	/// Kontrola verze aplikace proti verzi, kterou požaduje server (služba terminálu).
	/// </summary>
	public class ValidVersion
	{
		public enum CHECK { EQUAL = 0, LESS = 1, GREAT = 3 }

		public enum ValidVersions { access_ok = 0, access_denied = 1, access_needlyupdate = 3 }

		private TerminalWebService m_terminalWS;

		public ValidVersion(TerminalWebService terminalWS)
		{
			m_terminalWS = terminalWS;
		}

		/// <summary>
		/// EQUAL pro stejnou verzi, GREAT pro novější sestavení, LESS pro starší než požadované.
		/// </summary>
		public int CheckVersion(Assembly assembly)
		{
			Version verzePozadovana = new Version(m_terminalWS.WebServicesTerminal.BHT_Verze());
			int nPorovnani = assembly.GetName().Version.CompareTo(verzePozadovana);
			if (nPorovnani == 0)
				return (int)CHECK.EQUAL;
			return nPorovnani > 0 ? (int)CHECK.GREAT : (int)CHECK.LESS;
		}
	}
}
