using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Elvito.Jade;

namespace Elvito.Plateau
{
	/// <summary>
	/// What happens to an exception that nothing caught on the user interface thread, and how
	/// users report one.
	/// </summary>
	public sealed class Exceptions
	{
		internal Exceptions(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.ErrorReportMethod = ErrorReportMethod.Defer;
			this.HandlingAction = ExceptionHandlingAction.ShowDialog;
		}

		public PlateauConfiguration Configuration { get; private set; }

		public ErrorReportMethod ErrorReportMethod { get; set; }

		public ExceptionHandlingAction HandlingAction { get; set; }

		public bool AllowErrorReporting { get; set; }

		/// <summary>
		/// Where users send their error reports.
		/// </summary>
		public string Address { get; set; }

		/// <summary>
		/// The exception as text: the header if any, then the type, message and stack trace of the
		/// exception and of each inner exception in turn.
		/// </summary>
		public static string ExtrapolateException(Exception ex, string header)
		{
			StringBuilder text = new StringBuilder();
			if (header != null)
			{
				text.AppendLine(header).AppendLine();
			}
			for (Exception each = ex; each != null; each = each.InnerException)
			{
				if (each != ex)
				{
					text.AppendLine().AppendLine("Inner exception:");
				}
				text.AppendLine(each.GetType().FullName + ": " + each.Message);
				text.AppendLine(each.StackTrace);
			}
			return text.ToString();
		}

		/// <summary>
		/// Deferred reporting: the report is saved in the application's ErrorReports folder, and
		/// the user is told where it is and whom to send it to.
		/// </summary>
		public void Report(Exception ex)
		{
			if (!this.AllowErrorReporting)
			{
				return;
			}
			string file = Path.Combine(Paths.EnsureAppDataPath(Path.Combine(this.Configuration.Name, "ErrorReports")),
				DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".txt");
			File.WriteAllText(file, ExtrapolateException(ex, this.Configuration.Name + " " + Application.ProductVersion));
			MessageBoxes.AlertInformation("Error Report", "The error report was saved to {0}. Please send it to {1}.", file, this.Address);
		}

		internal void Handle(Exception ex)
		{
			if (this.HandlingAction == ExceptionHandlingAction.ShowDialog)
			{
				using (FormException form = new FormException(this.Configuration, ex))
				{
					form.ShowDialog(this.Configuration.Window.MainForm);
				}
			}
			else
			{
				Console.Error.WriteLine(ExtrapolateException(ex, null));
			}
		}
	}
}
