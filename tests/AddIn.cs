using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ExcelAddIn2;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExcelAddIn2.Tests
{
    /// <summary>
    /// Runs each test on one UI thread, on a new stand-in Excel with the add-in started as the
    /// example host starts it. The add-in's AppData folder is a new folder of the test run.
    /// </summary>
    internal static class AddIn
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static AddIn()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "addin-tests-" + Guid.NewGuid()));
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Thread ui = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
        }

        public static string Folder => ThisAddIn.LicPathWithoutFile;

        public static void Run(Action test)
        {
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        test();
                    }
                    catch (Exception exception)
                    {
                        failure = ExceptionDispatchInfo.Capture(exception);
                    }
                    finally
                    {
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        {
                            form.Dispose();
                        }
                        done.Set();
                    }
                });
                done.Wait();
            }
            failure?.Throw();
        }

        /// <summary>
        /// A new Excel whose first sheet holds the rows from A1, with the given files (templates)
        /// in the add-in's folder, and the add-in started and loaded.
        /// </summary>
        public static Excel.Application Start(object[][] rows = null, params string[] files)
        {
            Assert.StartsWith(Path.GetTempPath(), Folder);
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
            Directory.CreateDirectory(Folder);
            foreach (string file in files)
            {
                File.WriteAllText(Path.Combine(Folder, file), "");
            }
            Excel.Application excel = new Excel.Application();
            Excel.Worksheet sheet = excel.Workbooks.Add().ActiveSheet;
            Fill(sheet, rows ?? List(4));
            RunAsync(() => Host.Program.StartAddIn(excel));
            return excel;
        }

        /// <summary>
        /// A header row and a numbered list under NoCell ($A$2): serial n with dimension n * 10.
        /// </summary>
        public static object[][] List(int count)
        {
            return new[] { new object[] { "No", "Dimension", "Tolerance", "Tool", "M1" } }
                .Concat(Enumerable.Range(1, count).Select(n => new object[] { n, n * 10 })).ToArray();
        }

        public static void Fill(Excel.Worksheet sheet, object[][] rows)
        {
            for (int row = 0; row < rows.Length; row++)
            {
                for (int column = 0; column < rows[row].Length; column++)
                {
                    ((Excel.Range)sheet.Cells[row + 1, column + 1]).Value = rows[row][column];
                }
            }
        }

        public static object[] Column(Excel.Application excel, string column, int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).Select(row => excel.Range[column + row].Value).ToArray();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Calls a control's protected On... method, which raises its event as a user's action
        /// does.
        /// </summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Runs an action that starts async void handlers and waits until they have finished,
        /// running their continuations on this thread.
        /// </summary>
        public static void RunAsync(Action action)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            PumpingContext context = new PumpingContext();
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                context.OperationStarted();
                action();
                context.OperationCompleted();
                context.RunUntilDone();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private sealed class PumpingContext : SynchronizationContext
        {
            private readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> posted = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
            private int operations;

            public override void Post(SendOrPostCallback d, object state)
            {
                posted.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref operations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref operations);
            }

            public void RunUntilDone()
            {
                while (Volatile.Read(ref operations) > 0 || posted.Count > 0)
                {
                    if (!posted.TryTake(out KeyValuePair<SendOrPostCallback, object> item, TimeSpan.FromSeconds(30)))
                    {
                        throw new TimeoutException("An async handler did not finish.");
                    }
                    item.Key(item.Value);
                }
            }
        }
    }

    /// <summary>
    /// Answers the modal dialogs the add-in opens, from a WinForms timer, which keeps running
    /// inside their modal loops: an input box gets the next answer (null cancels it), and any
    /// other dialog is closed with its accept button. Each dialog's text is kept in Texts.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private static readonly FieldInfo MessageText = typeof(Form).Assembly
            .GetType("System.Windows.Forms.MessageBox+MessageBoxForm")?.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly Queue<string> answers;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private Form answered;

        public Dialogs(params string[] answers)
        {
            this.answers = new Queue<string>(answers);
            timer.Tick += Answer;
            timer.Start();
        }

        public List<string> Texts { get; } = new List<string>();

        private void Answer(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
            if (dialog == null || dialog == answered)
            {
                return;
            }
            answered = dialog;
            Texts.Add(MessageText != null && MessageText.DeclaringType.IsInstanceOfType(dialog)
                ? (string)MessageText.GetValue(dialog)
                : string.Join(" ", dialog.Controls.OfType<Label>().Select(label => label.Text)));
            TextBox box = dialog.Controls.OfType<TextBox>().FirstOrDefault();
            if (box != null)
            {
                string answer = answers.Dequeue();
                if (answer == null)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                    return;
                }
                box.Text = answer;
            }
            if (dialog.AcceptButton is Button accept)
            {
                accept.PerformClick();
            }
            else
            {
                dialog.Close();
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
