// Stand-in for SendGrid's server, not SendGrid's code: a local HTTP listener that answers every
// request as the v3 Web API's POST /v3/mail/send does, checking the fields a mail needs, and keeps each accepted mail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace SendGridApi
{
	public class Program
	{
		public static readonly List<JsonElement> Received = new List<JsonElement>();

		public static void Main(string[] args)
		{
			Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5090/").Wait();
		}

		public static Task Start(string url)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			return Task.Run(async () => { while (true) { Answer(await listener.GetContextAsync()); } });
		}

		private static void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			int status = 202;
			string body = "";
			// Any token after "Bearer " passes here, while SendGrid checks the key and answers 401
			// with a JSON error body.
			if (!(request.Headers["Authorization"] ?? "").StartsWith("Bearer "))
			{ status = 401; }
			else
			{
				JsonElement mail = JsonDocument.Parse(new StreamReader(request.InputStream).ReadToEnd()).RootElement;
				string error = Missing(mail);
				if (error != null)
				{
					status = 400;
					body = JsonSerializer.Serialize(new { errors = new[] { new { message = error } } });
				}
				else
				{
					Received.Add(mail);
					Console.WriteLine(JsonSerializer.Serialize(mail));
				}
			}
			context.Response.StatusCode = status;
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		private static string Missing(JsonElement mail)
		{
			if (!Has(mail, "from", "email"))
			{ return "The from email is required."; }

			if (!mail.TryGetProperty("personalizations", out JsonElement list) || !list.EnumerateArray().Any(p => p.TryGetProperty("to", out JsonElement to) && to.EnumerateArray().Any(t => Has(t, "email"))))
			{ return "A personalization with a to address is required."; }

			if (!Has(mail, "subject") && !list.EnumerateArray().All(p => Has(p, "subject")))
			{ return "The subject is required."; }

			// Content is required here even when a template_id is given, which SendGrid accepts
			// without content.
			if (!mail.TryGetProperty("content", out JsonElement content) || !content.EnumerateArray().Any(c => Has(c, "value")))
			{ return "The content value is required."; }

			return null;
		}

		private static bool Has(JsonElement element, params string[] path)
		{
			foreach (string name in path)
			{
				if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(name, out element))
				{ return false; }
			}
			return element.ValueKind == JsonValueKind.String && element.GetString() != "";
		}
	}
}
