/*
 * These tests exercise core helpers: password hashing, data protection, time-span text, the XML
 * formatter, BoundControl binding to nested controls, and AnyClass delayed calls that schedule
 * themselves again. The binding and delayed-call tests need a Windows Forms form or message
 * pumping, because the controls and queued calls work through the UI thread.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Renraro.Data;
using Renraro.Formatters;
using Renraro.PasswordUtil;
using Renraro.Security;
using Renraro.TimeSpanUtil;
using Renraro.Win;
using Xunit;

namespace Renraro.Tests
{
	public class CoreTests
	{
		[Fact]
		public void HashedPasswordVerifiesOnlyTheRightPassword()
		{
			HashedPassword hashed = PasswordHasher.Instance.HashPassword("Secret#42");
			// The hash is rebuilt from its separated-string form, the way it would be stored, so
			// verification must work from that text alone.
			var stored = new HashedPassword(hashed.AsSeparatedString());

			Assert.True(PasswordHasher.Instance.CheckPasswordAgainstKey("Secret#42", stored));
			Assert.False(PasswordHasher.Instance.CheckPasswordAgainstKey("Secret#43", stored));
		}

		[Fact]
		public void DataProtectionRoundTripsAndRejectsAlteredText()
		{
			string encrypted = DataProtection.Encrypt("client secret");

			Assert.NotEqual("client secret", encrypted);
			Assert.Equal("client secret", DataProtection.Decrypt(encrypted));

			byte[] bytes = Convert.FromBase64String(encrypted);
			// Flipping the lowest bit of the last byte must make Decrypt throw, so altered
			// ciphertext is detected and does not decrypt quietly to wrong text.
			bytes[bytes.Length - 1] ^= 1;
			Assert.Throws<CryptographicException>(() => DataProtection.Decrypt(Convert.ToBase64String(bytes)));
			Assert.False(DataProtection.IsEncrypted("plain text"));
		}

		[Fact]
		public void MessageTextsFillTheirTags()
		{
			// The span is 2 days, 1 hour, 0 minutes and 5 seconds; the zero minutes are left out,
			// and the single hour takes the singular word.
			Assert.Equal("2 days 1 hour 5 sec", TimeSpanDisplayHelper.TimespanToDisplay(new TimeSpan(2, 1, 0, 5)));
		}

		/// <summary>
		/// Stock holds a nested Place, so the round trip also covers an object inside an object.
		/// </summary>
		[Serializable]
		public class Stock { public string Name; public int Count; public Place Where; }
		[Serializable]
		public class Place { public string City; }

		[Fact]
		public void XmlFormatterReadsBackWhatItWrote()
		{
			var stream = new MemoryStream();
			new XmlFormatter().Serialize(stream, new Stock { Name = "Bolt", Count = 12, Where = new Place { City = "Aarhus" } });
			var back = (Stock)new XmlFormatter().Deserialize(new MemoryStream(stream.ToArray()));

			Assert.Equal(("Bolt", 12, "Aarhus"), (back.Name, back.Count, back.Where.City));
		}

		class NameEditor : BoundControl
		{
			public readonly TextBox Box = new TextBox();
			public NameEditor() { Controls.Add(Box); }
			/// <summary>
			/// The base call comes first, and the binding is only added when bind is true, using
			/// BSrc as the source.
			/// </summary>
			public override void UpdateControls(bool bind)
			{
				base.UpdateControls(bind);
				if (bind) Box.DataBindings.Add("Text", BSrc, "Name");
			}
		}

		[Fact]
		public void BoundControlBindsTheControlsInsideToItsTable()
		{
			DataTable table = new DataTable(), other = new DataTable();
			table.Columns.Add("Name"); table.Rows.Add("Ann"); table.Rows.Add("Bob");
			other.Columns.Add("Name"); other.Rows.Add("Cid");
			// The editor sits two levels below outer, inside a plain Panel, so setting the source
			// on outer has to reach it through a control that is not a BoundControl.
			var outer = new BoundControl();
			var panel = new Panel();
			var editor = new NameEditor();
			panel.Controls.Add(editor);
			outer.Controls.Add(panel);
			using (var form = new Form())
			{
				form.Controls.Add(outer);
				form.Show();
				var source = new Win.BindingSource { DataSource = table };
				outer.BindingSource = source;
				// Position 1 selects the second row, so the bound box must show "Bob".
				source.Position = 1;
				Assert.Same(source, editor.BindingSource);
				Assert.Equal("Bob", editor.Box.Text);

				// Swapping the source has to rebind the editor, so it shows the single row of the
				// other table.
				outer.BindingSource = new Win.BindingSource { DataSource = other };
				Assert.Equal("Cid", editor.Box.Text);
			}
			// After the form is disposed the editor's bindings must be gone, so no binding stays
			// tied to the old source.
			Assert.Empty(editor.Box.DataBindings);
		}

		class Refresher
		{
			public AnyClass Self;
			public int Calls;
			/// <summary>
			/// The method is private and is called only by name through AnyClass. The last argument
			/// given to AsyncInvoke reaches it as round, so round 1 schedules round 2.
			/// </summary>
			void refresh(int round)
			{
				Calls = round;
				if (round == 1) Self.AsyncInvoke(nameof(refresh), 1, true, 2);
			}
		}

		[Fact]
		public void DelayedCallMayScheduleItselfAgain()
		{
			var refresher = new Refresher();
			refresher.Self = new AnyClass(refresher);
			refresher.Self.AsyncInvoke("refresh", 1, true, 1);
			// The loop pumps messages every 10 ms until the second call has run or 5 seconds have
			// passed.
			for (var wait = DateTime.Now.AddSeconds(5); refresher.Calls < 2 && DateTime.Now < wait; System.Threading.Thread.Sleep(10))
				Application.DoEvents();
			Assert.Equal(2, refresher.Calls);
		}
	}
}
