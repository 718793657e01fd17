using System;
using System.IO;
using System.Data.SqlServerCe;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("HomeBuh.Tests")]

namespace Homebuh
{
	/// <summary>
	/// Starts the program as the device's launcher did: an empty database on the first start,
	/// then MainForm with the launcher's nine arguments.
	/// </summary>
	public static class Program
	{
		private static bool exited;

		[STAThread]
		static void Main()
		{
			// MainForm.checkisValid finds HomeBuh.exe relative to the working folder.
			Environment.CurrentDirectory = AppDirectory;
			CreateDatabase();
			Application.ApplicationExit += delegate { exited = true; };
			MainForm form = new MainForm(Arguments());
			// The constructor quits by Application.Exit (log-in cancelled) or by disposing itself.
			if (exited || form.IsDisposed || form.currentUser == "")
				return;
			Application.Run(form);
		}

		public static string AppDirectory
		{
			get { return Path.GetDirectoryName(typeof(Program).Assembly.Location); }
		}

		/// <summary>
		/// Database password, culture for numbers in SQL, registered flag (never set here),
		/// trial days, version, two unused, build, installation code.
		/// </summary>
		public static string[] Arguments()
		{
			string version = Application.ProductVersion;
			return new string[] { "", "en-US", "0", "0", version, "", "", version, "" };
		}

		/// <summary>
		/// Creates homebuh.sdf next to HomeBuh.exe from the schema script when it is missing.
		/// </summary>
		public static void CreateDatabase()
		{
			string file = Path.Combine(AppDirectory, "homebuh.sdf");
			if (File.Exists(file))
				return;
			string connection = "Data Source=" + file;
			new SqlCeEngine(connection).CreateDatabase();
			SqlCeConnection cn = new SqlCeConnection(connection);
			cn.Open();
			using (StreamReader script = new StreamReader(typeof(Program).Assembly.GetManifestResourceStream("Homebuh.homebuh.sql")))
			{
				string statement = "";
				string line;
				while ((line = script.ReadLine()) != null)
				{
					statement += line + "\n";
					if (!line.TrimEnd().EndsWith(";"))
						continue;
					SqlCeCommand cmd = cn.CreateCommand();
					cmd.CommandText = statement;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					statement = "";
				}
			}
			cn.Close();
		}
	}
}
