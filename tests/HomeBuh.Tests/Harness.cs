using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Homebuh;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HomeBuh.Tests
{
	/// <summary>
	/// Runs the program's forms on one UI thread, with the database next to HomeBuh.exe and the
	/// registry under a HOME of the test output folder.
	/// </summary>
	public static class App
	{
		private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
		private static readonly string database = Path.Combine(Program.AppDirectory, "homebuh.sdf");
		private static readonly string template = Path.Combine(Program.AppDirectory, "template.sdf");
		private static MainForm current;

		static App()
		{
			string home = Path.Combine(Program.AppDirectory, "home");
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOME", home);
			Environment.CurrentDirectory = Program.AppDirectory;
			File.Delete(template);
			Thread thread = new Thread(delegate() { foreach (Action a in work.GetConsumingEnumerable()) a(); });
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		/// <summary>Runs body on the UI thread; fails on its exception or on a dialog nobody answered.</summary>
		public static void Run(Action body)
		{
			Exception failure = null;
			ManualResetEvent done = new ManualResetEvent(false);
			work.Add(delegate
			{
				try
				{
					Ui.Start();
					body();
				}
				catch (Exception e)
				{
					failure = e;
				}
				finally
				{
					Ui.Stop();
					if (current != null)
					{
						current.cn.Close();
						current.Dispose();
						current = null;
					}
					foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
						f.Dispose();
					done.Set();
				}
			});
			if (!done.WaitOne(TimeSpan.FromMinutes(1)))
				throw new TimeoutException("The UI thread did not finish.");
			if (failure != null)
				throw new Exception(failure.GetType().Name + ": " + failure.Message, failure);
			Assert.Empty(Ui.Unexpected);
		}

		/// <summary>An empty database made as Program.Main makes it, and an empty registry.</summary>
		public static void Fresh()
		{
			Options(false);
			File.Delete(database);
			Program.CreateDatabase();
		}

		/// <summary>
		/// MainForm as Program.Main builds it, with a user "test" logged in: made through the
		/// log-in, Users and AddUser dialogs once, then logged in automatically from a copy.
		/// </summary>
		public static MainForm Start()
		{
			if (File.Exists(template))
			{
				Options(true);
				File.Copy(template, database, true);
				current = new MainForm(Program.Arguments());
				return current;
			}
			Fresh();
			QueueNewUserLogIn("test");
			current = new MainForm(Program.Arguments());
			current.cn.Close();
			File.Copy(database, template, true);
			current.cn.Open();
			Ui.Messages.Clear();
			return current;
		}

		/// <summary>The program started again on its database, the user logged in automatically.</summary>
		public static MainForm Restart()
		{
			current.cn.Close();
			current.Dispose();
			Options(true);
			current = new MainForm(Program.Arguments());
			return current;
		}

		/// <summary>
		/// The options back at their defaults and no registration key. Mono caches registry keys,
		/// so the values are set back rather than the keys deleted.
		/// </summary>
		private static void Options(bool autoLogin)
		{
			Registry.CurrentUser.CreateSubKey("Software\\SolmeRio").DeleteValue("HBUH_Info", false);
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\SolmeRio\\HomeBuh");
			key.SetValue("AutoLogin", autoLogin);
			key.SetValue("Top100", true);
			key.SetValue("LastMonth", false);
			key.SetValue("CurDescr", true);
		}

		/// <summary>Answers the first log-in: no users yet, so a user is added and logged in.</summary>
		public static void QueueNewUserLogIn(string name)
		{
			Ui.On<LoginForm>(delegate(LoginForm f) { Ui.Click(f, "menuItem3"); });
			Ui.On<Users>(delegate(Users f)
			{
				Ui.On<AddUser>(delegate(AddUser a) { a.username.Text = name; Ui.Click(a, "menuItem1"); });
				Ui.Click(f, "button1");
				Ui.Click(f, "menuItem4");
			});
			Ui.On<LoginForm>(delegate(LoginForm f) { Ui.Click(f, "menuItem3"); });
		}

		private static IEnumerable<Form> Cast(this FormCollection forms)
		{
			foreach (Form f in forms)
				yield return f;
		}
	}

	/// <summary>
	/// Answers the program's modal dialogs: queued handlers by the dialog's type, message boxes
	/// with the queued answers (else Yes/OK), recording their texts.
	/// </summary>
	public static class Ui
	{
		public static readonly List<string> Messages = new List<string>();
		public static readonly List<string> Unexpected = new List<string>();
		private static readonly List<KeyValuePair<Type, Action<Form>>> handlers = new List<KeyValuePair<Type, Action<Form>>>();
		private static readonly Queue<DialogResult> answers = new Queue<DialogResult>();
		private static readonly List<Form> busy = new List<Form>();
		private static Control invoker;
		private static System.Threading.Timer poll;
		private static int pending;
		private static Form waiting;
		private static DateTime waitingSince;

		public static void On<T>(Action<T> act) where T : Form
		{
			handlers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), delegate(Form f) { act((T)f); }));
		}

		public static void Answer(params DialogResult[] results)
		{
			foreach (DialogResult r in results)
				answers.Enqueue(r);
		}

		public static void Click(object owner, string field)
		{
			object item = Get<object>(owner, field);
			if (item is MenuItem)
				((MenuItem)item).PerformClick();
			else
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
		}

		public static T Get<T>(object owner, string field)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (fi != null)
					return (T)fi.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, field);
		}

		internal static void Start()
		{
			Messages.Clear();
			Unexpected.Clear();
			handlers.Clear();
			answers.Clear();
			busy.Clear();
			if (invoker == null)
			{
				invoker = new Control();
				invoker.CreateControl();
				IntPtr handle = invoker.Handle;
			}
			poll = new System.Threading.Timer(delegate
			{
				if (Interlocked.Exchange(ref pending, 1) == 0)
					invoker.BeginInvoke(new MethodInvoker(Tick));
			}, null, 50, 50);
		}

		internal static void Stop()
		{
			poll.Dispose();
			Application.DoEvents();
			if (handlers.Count > 0)
				Unexpected.Add("Dialogs that never came: " + handlers.Count);
		}

		private static void Tick()
		{
			pending = 0;
			Form top = null;
			foreach (Form f in Application.OpenForms)
				if (f.Visible && (f.Modal || f.GetType().Name == "MessageBoxForm"))
					top = f;
			if (top == null || busy.Contains(top))
				return;
			if (top.GetType().Name == "MessageBoxForm")
			{
				busy.Add(top);
				Messages.Add(Get<string>(top, "msgbox_text"));
				MessageBoxButtons buttons = Get<MessageBoxButtons>(top, "msgbox_buttons");
				top.DialogResult = answers.Count > 0 ? answers.Dequeue()
					: buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
				return;
			}
			for (int i = 0; i < handlers.Count; i++)
			{
				if (!handlers[i].Key.IsInstanceOfType(top))
					continue;
				Action<Form> act = handlers[i].Value;
				handlers.RemoveAt(i);
				busy.Add(top);
				try
				{
					act(top);
				}
				catch (Exception e)
				{
					Unexpected.Add("A dialog handler failed: " + e);
				}
				finally
				{
					busy.Remove(top);
				}
				return;
			}
			if (waiting != top)
			{
				waiting = top;
				waitingSince = DateTime.Now;
			}
			else if (DateTime.Now - waitingSince > TimeSpan.FromSeconds(10))
			{
				Unexpected.Add("Unanswered dialog: " + top.GetType().Name);
				top.DialogResult = DialogResult.Cancel;
			}
		}
	}
}
