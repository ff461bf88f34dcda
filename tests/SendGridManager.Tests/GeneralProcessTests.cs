/*
 * Sends mail through GeneralProcess to the local SendGridApi listener on port 5091 and checks the
 * JSON bodies it kept. The static constructor points the SendGridHost environment variable at the
 * listener and starts it once for the class. The instance constructor empties the shared Received
 * list, so each test sees only its own mails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace SendGridManager.Tests
{
	public class GeneralProcessTests
	{
		/// <summary>
		/// This is the same list object that the listener fills, so clearing it here clears the
		/// stub's record.
		/// </summary>
		private static readonly List<JsonElement> m_received = SendGridApi.Program.Received;

		static GeneralProcessTests()
		{
			Environment.SetEnvironmentVariable("SendGridHost", "http://127.0.0.1:5091");
			// Not awaited: Start calls listener.Start() before returning its loop task, so the
			// port is already listening when the tests run.
			SendGridApi.Program.Start("http://127.0.0.1:5091/");
		}

		/// <summary>
		/// xUnit builds a new instance for each test, so this runs before every one.
		/// </summary>
		public GeneralProcessTests()
		{ m_received.Clear(); }

		private static string[] Emails(JsonElement mail, string field)
		{ return mail.GetProperty("personalizations")[0].GetProperty(field).EnumerateArray().Select(x => x.GetProperty("email").GetString()).ToArray(); }

		[Fact]
		public async Task OneRecipientInPlainTextFromTheDefaultSender()
		{
			(bool response, string info) = await new GeneralProcess().SendMail("Shop", "ana@mail.example", "Hello", "Body");

			Assert.True(response, info);
			JsonElement mail = Assert.Single(m_received);
			Assert.Equal("notificaciones@mail.example", mail.GetProperty("from").GetProperty("email").GetString());
			Assert.Equal(new[] { "ana@mail.example" }, Emails(mail, "to"));
			Assert.Equal("text/plain", mail.GetProperty("content")[0].GetProperty("type").GetString());
			// Without highPriority, no headers object is written.
			Assert.False(mail.GetProperty("personalizations")[0].TryGetProperty("headers", out _));
		}

		[Fact]
		public async Task ArrayWithCopiesHtmlHighPriorityAndAttachment()
		{
			// A real temporary file, so Send reads and base64-encodes actual bytes.
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "report");
			string[] to = { "ana@mail.example", "luis@mail.example" };

			(bool response, string info) = await new GeneralProcess().SendMail("Shop", to, "Hello", "<b>Body</b>", true, true,
				new[] { file }, true, new[] { "luis@mail.example", "copy@mail.example" });

			Assert.True(response, info);
			JsonElement mail = Assert.Single(m_received);
			Assert.Equal(to, Emails(mail, "to"));
			// The copy address that is already in To is expected to be dropped, leaving one copy.
			Assert.Equal(new[] { "copy@mail.example" }, Emails(mail, "cc"));
			Assert.Equal("text/html", mail.GetProperty("content")[0].GetProperty("type").GetString());
			JsonElement headers = mail.GetProperty("personalizations")[0].GetProperty("headers");
			Assert.Equal("Urgent", headers.GetProperty("Priority").GetString());
			Assert.Equal("High", headers.GetProperty("Importance").GetString());
			JsonElement attachment = mail.GetProperty("attachments")[0];
			Assert.Equal(Path.GetFileName(file), attachment.GetProperty("filename").GetString());
			Assert.Equal("report", Encoding.UTF8.GetString(Convert.FromBase64String(attachment.GetProperty("content").GetString())));
		}

		[Fact]
		public async Task ListWithCopiesFromAGivenSender()
		{
			(bool response, string info) = await new GeneralProcess("sales@mail.example").SendMail("Sales", new List<string> { "ana@mail.example" }, "Hello", "Body",
				false, false, new List<string>(), false, new List<string> { "ana@mail.example", "copy@mail.example" });

			Assert.True(response, info);
			JsonElement mail = Assert.Single(m_received);
			Assert.Equal("sales@mail.example", mail.GetProperty("from").GetProperty("email").GetString());
			// As above, the To address repeated in the copies is expected to be removed.
			Assert.Equal(new[] { "copy@mail.example" }, Emails(mail, "cc"));
		}

		[Fact]
		public async Task EmptyFieldIsRefusedInEveryFamily()
		{
			GeneralProcess process = new GeneralProcess();

			// One refused call per family: an empty display name, an empty recipient array and an
			// empty subject.
			Assert.False((await process.SendMail("", "ana@mail.example", "Hello", "Body")).response);
			Assert.False((await process.SendMail("Shop", new string[0], "Hello", "Body")).response);
			Assert.False((await process.SendMail("Shop", new List<string> { "ana@mail.example" }, "", "Body")).response);
			// Nothing reached the listener, so validation stopped each call before Send.
			Assert.Empty(m_received);
		}

		[Fact]
		public async Task MissingAttachmentReturnsFalse()
		{
			(bool response, string info) = await new GeneralProcess().SendMail("Shop", "ana@mail.example", "Hello", "Body", false, false,
				new List<string> { "/nonexistent/report.pdf" });

			Assert.False(response);
			// The exception message names the missing path, and Send returns it as the info text.
			Assert.Contains("report.pdf", info);
			Assert.Empty(m_received);
		}
	}
}
