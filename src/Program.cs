using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;

namespace ObdeDor
{
	/// <summary>
	/// Start terminálu: args[0] je vstupní obrazovka (např. FrmReadPrijemka_Big), nepovinný
	/// args[1] je nTyp (20 = vyskladnění). Ostatní hodnoty jsou v appSettings (App.config).
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			VytvorObrazovku(args, ConfigurationManager.AppSettings).ShowDialog();
		}

		public static Form VytvorObrazovku(string[] args, NameValueCollection nastaveni)
		{
			Form obrazovka = (Form)Activator.CreateInstance(Type.GetType("ObdeDor." + args[0], true));
			foreach (string szKlic in new string[] { "szIPAdresa", "szSluzba", "nIDUser", "szUser", "szHeslo", "nIDBht", "nTyp" })
			{
				string szHodnota = szKlic == "nTyp" && args.Length > 1 ? args[1] : nastaveni[szKlic];
				PropertyInfo vlastnost = obrazovka.GetType().GetProperty(szKlic);
				vlastnost.SetValue(obrazovka, Convert.ChangeType(szHodnota, vlastnost.PropertyType), null);
			}
			return obrazovka;
		}
	}
}
