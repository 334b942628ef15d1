/*
 * Drives each job of Form1 and checks its outcome: scanning, rescanning, benchmarking, the option
 * controls, the about box and exit. The tests reach the form's private controls by reflection and
 * raise ItemActivate on the volume list to start benchmarks. A message loop timer closes any
 * window that activation opens. A finished benchmark must leave ten positive rows and no
 * /SaveToDelete directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication3.Tests
{
	//Each job of the program, through Form1 as it is built: its private controls, their events and handlers.
	public class Form1Tests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own form, shown in the
		/// constructor and disposed afterwards.
		/// </summary>
		private Form1 form = new Form1();

		public Form1Tests()
		{
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private T Get<T>(string name)
		{
			// A wrong field name makes GetField return null and this line throw
			// NullReferenceException; a wrong T throws InvalidCastException.
			return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		private static string[] Rows(ListView list)
		{
			// Flattens each item to its subitem texts joined by "|", e.g. "4|12.5|30.1", so rows
			// compare as plain strings.
			return list.Items.Cast<ListViewItem>().Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))).ToArray();
		}

		//Activates a volume's item, closing and noting any window it opens (the read-only message).
		private List<string> Activate(ListViewItem volume)
		{
			List<string> opened = new List<string>();
			// A Windows Forms timer ticks through the message loop, so it still fires inside a
			// modal loop run by the handler. Disposing it afterwards stops it from closing later
			// windows.
			using (Timer closer = new Timer())
			{
				closer.Interval = 100;
				closer.Tick += delegate
				{
					// ToList copies the forms first, because closing them changes OpenForms during
					// the loop.
					foreach (Form open in Application.OpenForms.Cast<Form>().Where(open => open != form).ToList())
					{
						opened.Add(open.Text);
						open.Close();
					}
				};
				closer.Start();
				volume.Selected = true;
				ItemActivate(volume.ListView);
			}
			return opened;
		}

		private static void ItemActivate(ListView list)
		{
			// OnItemActivate is protected, so it is invoked by reflection. Any exception from the
			// handler comes back wrapped in TargetInvocationException.
			typeof(ListView).GetMethod("OnItemActivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
		}

		private ListViewItem RootVolume()
		{
			// Single throws unless exactly one listed volume shows "/" in its second column.
			return Get<ListView>("ListView3").Items.Cast<ListViewItem>().Single(item => item.SubItems[1].Text == "/");
		}

		private void AssertBenchmarked()
		{
			string[] rows = Rows(Get<ListView>("ListView4"));
			// Ten block sizes, doubling from 4 to 2048, in this order.
			Assert.Equal(new[] { "4", "8", "16", "32", "64", "128", "256", "512", "1024", "2048" }, rows.Select(row => row.Split('|')[0]));
			Assert.All(rows, row => Assert.True(double.Parse(row.Split('|')[1]) > 0 && double.Parse(row.Split('|')[2]) > 0, row));
			Assert.False(Directory.Exists("/SaveToDelete"));
		}

		[Fact]
		public void StartListsThisMachinesDisksAndVolumes()
		{
			Assert.NotEmpty(Get<ListView>("ListView2").Items);
			Assert.NotNull(RootVolume());
		}

		[Fact]
		public void RescanRefillsTheSameItemsOnce()
		{
			string[][] before = { Rows(Get<ListView>("ListView1")), Rows(Get<ListView>("ListView2")), Rows(Get<ListView>("ListView3")) };
			Get<MenuItem>("menuItem4").PerformClick();
			string[][] after = { Rows(Get<ListView>("ListView1")), Rows(Get<ListView>("ListView2")), Rows(Get<ListView>("ListView3")) };
			// The rows must be equal in content and order, and the next line rejects duplicates a
			// rescan might append.
			Assert.Equal(before, after);
			Assert.All(after, rows => Assert.Equal(rows.Distinct(), rows));
		}

		[Fact]
		public void BenchmarkInUnbufferedMode()
		{
			//Mono's list activates on a double-click in its empty part too, with no volume selected.
			ItemActivate(Get<ListView>("ListView3"));
			Assert.Empty(Get<ListView>("ListView4").Items);
			Assert.Empty(Activate(RootVolume()));
			AssertBenchmarked();
		}

		[Fact]
		public void FailedBenchmarkCleansUpAndTheNextOneRuns()
		{
			//The test files vanish during the run, as on a volume that goes away: a file open fails.
			using (Timer vanish = new Timer())
			{
				vanish.Interval = 100;
				vanish.Tick += delegate
				{
					// Stopping on the first tick deletes the files only once, in the middle of the
					// run.
					vanish.Stop();
					Array.ForEach(Directory.GetFiles("/SaveToDelete"), File.Delete);
				};
				vanish.Start();
				Assert.Throws<TargetInvocationException>(() => Activate(RootVolume()));
			}
			Assert.False(Directory.Exists("/SaveToDelete"));
			// After the failure the cursor must be back to the arrow.
			Assert.Equal(Cursors.Arrow, form.Cursor);
			Assert.Empty(Activate(RootVolume()));
			AssertBenchmarked();
		}

		[Fact]
		public void BenchmarkInCachingModeWithWriteThrough()
		{
			Get<RadioButton>("WinButton").Checked = true;
			Get<CheckBox>("NoCacheBox").Checked = true;
			Assert.Empty(Activate(RootVolume()));
			AssertBenchmarked();
		}

		[Fact]
		public void ReadOnlyVolumeIsSkippedWithAMessage()
		{
			ListViewItem readOnly = Get<ListView>("ListView3").Items.Add("/proc");
			// Only the text column is set, so the handler must reject "/proc" with a single
			// message titled like the form, and add no results.
			Assert.Equal(new[] { form.Text }, Activate(readOnly));
			Assert.Empty(Get<ListView>("ListView4").Items);
		}

		[Fact]
		public void CachingOptionEnablesWriteThroughBox()
		{
			CheckBox noCache = Get<CheckBox>("NoCacheBox");
			Assert.False(noCache.Enabled);
			Get<RadioButton>("WinButton").Checked = true;
			Assert.True(noCache.Enabled);
			noCache.Checked = true;
			Get<RadioButton>("radioButton1").Checked = true;
			// Choosing the other option must both disable and uncheck the box.
			Assert.False(noCache.Enabled || noCache.Checked);
		}

		[Fact]
		public void HelpAboutAndInfoButtonOpenTheAboutBox()
		{
			Get<MenuItem>("menuItem6").PerformClick();
			Get<Button>("InfoButton").PerformClick();
			List<AboutBox1> boxes = Application.OpenForms.OfType<AboutBox1>().ToList();
			Assert.Equal(2, boxes.Count);
			boxes.ForEach(box => box.Close());
		}

		[Fact]
		public void FileExitEndsTheProgram()
		{
			CloseReason reason = CloseReason.None;
			form.FormClosing += (sender, e) => reason = e.CloseReason;
			Timer exit = new Timer();
			exit.Interval = 100;
			//The menu first; should the program go on running, the test closes it.
			exit.Tick += delegate
			{
				// The interval doubles as a flag: the first tick clicks File > Exit, and any later
				// tick closes the form so Application.Run returns.
				if (exit.Interval == 100) Get<MenuItem>("menuItem3").PerformClick(); else form.Close();
				exit.Interval = 5000;
			};
			exit.Start();
			Application.Run(form);
			exit.Dispose();
			// ApplicationExitCall shows the menu ended the program, not the fallback Close.
			Assert.Equal(CloseReason.ApplicationExitCall, reason);
		}
	}
}
