// Stand-in for the handheld's full-screen call (NERO.WindowsCE.Interop), which is not to be had
// here: the form loses its title bar and takes the whole screen.
using System.Windows.Forms;

namespace NERO.WindowsCE.Interop
{
	public class FullScreen
	{
		public static void StartFullScreen(Form form)
		{
			form.FormBorderStyle = FormBorderStyle.None;
			form.Bounds = Screen.PrimaryScreen.Bounds;
		}
	}
}
