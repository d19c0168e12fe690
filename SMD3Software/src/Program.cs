/*
 * Runs the main window on an STA thread and catches any exception that escapes its message loop,
 * showing an error box and appending diagnostics to a log in the roaming application-data folder.
 */
using System;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Text;

namespace SMD3_Software
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			try
			{
				Application.Run(new ViewMain());
			}
			catch (Exception E)
			{
				string Path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Norvane\\SMD3\\log.txt";

				if (MessageBox.Show("An internal error has occurred, and this application will now close.\r\n\r\nDiagnostic info has been saved to '" + Path + "'.\r\n\r\nClick ok to go to this location. Please consider emailing this file to support@norvane.example so the crash can be investigated.", "SMD3", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
				{
					// The folder is opened before the log is written and may not exist yet, so it
					// is created here first.
					Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
					System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(Path));
				}

				// Two blank lines separate this entry from earlier crashes, followed by the local
				// timestamp and the full exception text with stack trace.
				StringBuilder SB = new StringBuilder();
				SB.AppendLine();
				SB.AppendLine();
				SB.AppendLine(DateTime.Now.ToString());
				SB.AppendLine(E.ToString());
				Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
				File.AppendAllText(Path, SB.ToString());
			}
		}

	}
}
