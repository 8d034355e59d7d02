using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Scanner.InterfaceDevice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObdeDor.Tests
{
	/// <summary>
	/// One run of a job as a worker does it: the entry screen made as Program makes it, then one
	/// step at a time on the screens' UI thread (scans fed to the scanner of
	/// Scanner.CreateScanner(), buttons, digit keys, typed text, message boxes answered, checks),
	/// each step acting on the topmost open form.
	/// </summary>
	public class Beh
	{
		private static readonly BlockingCollection<Action> s_prace = new BlockingCollection<Action>();

		private readonly Queue<Action<Form>> m_kroky = new Queue<Action<Form>>();
		private readonly HashSet<Form> m_formulare = new HashSet<Form>();
		private Exception m_chyba;
		private int m_nKrok;
		private bool m_bKonec;
		private bool m_bZobrazena;

		static Beh()
		{
			Thread vlakno = new Thread(delegate () { foreach (Action prace in s_prace.GetConsumingEnumerable()) prace(); });
			vlakno.IsBackground = true;
			vlakno.Start();
		}

		/// <summary>
		/// Texts of the message boxes answered, in order.
		/// </summary>
		public List<string> Zpravy { get; } = new List<string>();

		/// <summary>
		/// The entry screen was still open when the steps ran out, and the run closed it.
		/// </summary>
		public bool ZustalaOtevrena { get; private set; }

		/// <summary>
		/// The scanner was on when the entry screen was shown: its Load got past the version check.
		/// </summary>
		public bool CteckaZapnuta { get; private set; }

		public Beh Sken(string szKod)
		{
			return Krok(f => Ctecka.Scan(szKod));
		}

		public Beh Klik(string szTlacitko)
		{
			return Krok(f => ((Button)Prvek(f, szTlacitko)).PerformClick());
		}

		/// <summary>
		/// Presses a button that closes the screen, and checks the result the screen closes with.
		/// </summary>
		public Beh Klik(string szTlacitko, DialogResult vysledek)
		{
			return Krok(f =>
			{
				((Button)Prvek(f, szTlacitko)).PerformClick();
				Assert.Equal(vysledek, f.DialogResult);
			});
		}

		/// <summary>
		/// A digit key of the screen (SetKey), also for the buttons it hides.
		/// </summary>
		public Beh Klavesa(char cKlavesa)
		{
			return Krok(f => f.GetType().GetMethod("SetKey").Invoke(f, new object[] { cKlavesa, new KeyPressEventArgs(cKlavesa) }));
		}

		public Beh Pis(string szPole, string szText)
		{
			return Krok(f => Prvek(f, szPole).Text = szText);
		}

		/// <summary>
		/// Keys typed into a box, each as the WM_CHAR message that a key sends it ('\b' Backspace,
		/// '\r' Enter): the box's key handlers run, and the box keeps a key they leave unhandled.
		/// </summary>
		public Beh Napis(string szPole, string szZnaky)
		{
			return Krok(f =>
			{
				Control pole = Prvek(f, szPole);
				MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (char cZnak in szZnaky)
					wndProc.Invoke(pole, new object[] { Message.Create(pole.Handle, 0x102, (IntPtr)cZnak, IntPtr.Zero) });
			});
		}

		public Beh Over(string szPole, string szText)
		{
			return Krok(f => Assert.Equal(szText, Prvek(f, szPole).Text));
		}

		public Beh Zprava(DialogResult odpoved = DialogResult.OK)
		{
			return Krok(f =>
			{
				Assert.True(JeZprava(f), "no message box is open, the top form is " + f.Name);
				Zpravy.Add(TextZpravy(f));
				f.DialogResult = odpoved;
			});
		}

		public Beh Krok(Action<Form> krok)
		{
			m_kroky.Enqueue(krok);
			return this;
		}

		/// <summary>
		/// Runs the steps; args as Program takes them. Returns the entry screen's DialogResult.
		/// </summary>
		public DialogResult Spust(SkladServer server, params string[] args)
		{
			DialogResult vysledek = DialogResult.None;
			using (ManualResetEventSlim hotovo = new ManualResetEventSlim())
			{
				s_prace.Add(delegate
				{
					try
					{
						Form vstup = Program.VytvorObrazovku(args, server.Nastaveni);
						vstup.Shown += delegate
						{
							m_bZobrazena = true;
							CteckaZapnuta = Ctecka.IsOpenBar();
						};
						Naplanuj();
						vysledek = vstup.ShowDialog();
						m_bKonec = true;
						// Disposed here, on their thread: Mono's finalizer of an undisposed form
						// fails once GDI+ has shut down and hangs the end of the test run.
						m_formulare.Add(vstup);
						foreach (Form f in m_formulare)
							f.Dispose();
						if (m_chyba == null && m_kroky.Count > 0)
							m_chyba = new Exception("the entry screen closed with " + m_kroky.Count + " steps left");
					}
					catch (Exception e)
					{
						m_chyba = m_chyba ?? e;
					}
					hotovo.Set();
				});
				Assert.True(hotovo.Wait(TimeSpan.FromMinutes(2)), "the screens did not finish");
			}
			if (m_chyba != null)
				throw new Exception("step " + m_nKrok + ": " + m_chyba.Message, m_chyba);
			return vysledek;
		}

		/// <summary>
		/// Each step gets its own timer, started before the step runs, so that the next step
		/// runs inside a message box or screen that this step opens.
		/// </summary>
		private void Naplanuj()
		{
			System.Windows.Forms.Timer casovac = new System.Windows.Forms.Timer();
			casovac.Interval = 20;
			casovac.Tick += delegate
			{
				casovac.Dispose();
				if (m_bKonec)
					return;
				Form horni = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
				// Wait for the entry screen to be shown, and for a form that is closing to close.
				if (!m_bZobrazena || horni == null || horni.DialogResult != DialogResult.None)
				{
					Naplanuj();
					return;
				}
				foreach (Form f in Application.OpenForms)
					m_formulare.Add(f);
				if (m_chyba != null || m_kroky.Count == 0)
				{
					Zavri(horni);
					return;
				}
				Action<Form> krok = m_kroky.Dequeue();
				int nKrok = m_nKrok + 1;
				m_nKrok = nKrok;
				Naplanuj();
				try
				{
					krok(horni);
				}
				catch (Exception e)
				{
					if (m_chyba == null)
					{
						m_chyba = e is TargetInvocationException ? e.InnerException : e;
						m_nKrok = nKrok;
					}
				}
			};
			casovac.Start();
		}

		private void Zavri(Form horni)
		{
			if (JeZprava(horni) && m_chyba == null)
				m_chyba = new Exception("message box left unanswered: " + TextZpravy(horni));
			if (Application.OpenForms.Count == 1)
				ZustalaOtevrena = true;
			horni.DialogResult = DialogResult.Cancel;
			Naplanuj();
		}

		private static StdinScanner Ctecka
		{
			get { return (StdinScanner)Scanner.InterfaceDevice.Scanner.CreateScanner(); }
		}

		private static Control Prvek(Form f, string szNazev)
		{
			Control[] prvky = f.Controls.Find(szNazev, true);
			Assert.True(prvky.Length == 1, szNazev + " is not on " + f.Name);
			return prvky[0];
		}

		private static bool JeZprava(Form f)
		{
			return f.GetType().Name == "MessageBoxForm";
		}

		private static string TextZpravy(Form f)
		{
			return (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
		}
	}
}
