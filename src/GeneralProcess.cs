/*
 * Sends mail through the SendGrid client in three overload families, keyed by how recipients
 * arrive: one string, a string array or a List<string>. The shorter overloads of each family fill
 * in defaults (plain text, normal priority, no attachments, no copies) and chain to the longest
 * one. That overload validates the fields with ValidField.ValidFields and, for arrays and lists,
 * cleans the copies with SanitizeCcsEmail. Every family ends in Send, which builds and posts the
 * message and turns the reply or any exception into a (success, text) pair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SendGrid.Helpers.Mail;
using SendGridManager.Commons;
using SendGridManager.Consts;
using SendGridManager.Interfaces;

namespace SendGridManager
{
	public class GeneralProcess : IGeneralProcess
	{
		/// <summary>
		/// Returned with false when validation refuses the input; nothing is sent then.
		/// </summary>
		private const string InvalidFields = "Invalid fields.";

		/// <summary>
		/// Built once per instance and used by every send, both for the From address and for
		/// cleaning the copy list.
		/// </summary>
		private readonly ConfigureEmail m_configureEmail;

		public GeneralProcess()
		{
			m_configureEmail = new ConfigureEmail();
		}

		/// <summary>
		/// The given sender goes to ConfigureEmail, and the tests expect it to appear as the From
		/// address.
		/// </summary>
		public GeneralProcess(string sender)
		{
			m_configureEmail = new ConfigureEmail(sender);
		}

		public Task<(bool response, string info)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage)
		{ return SendMail(displayNameFrom, strTo, strSubject, strMessage, false, false); }

		public Task<(bool response, string info)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml)
		{ return SendMail(displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml, new List<string>()); }

		public async Task<(bool response, string info)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList)
		{
			if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
			{ return (false, InvalidFields); }

			// The single-address family takes no copies, so an empty cc array is passed and the
			// address is wrapped in a one-element array.
			return await Send(displayNameFrom, new[] { strTo }, new string[0], strSubject, strMessage, highPriority, useHtml, AttachFileList);
		}

		public Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage)
		{ return SendMail(displayNameFrom, strTo, strSubject, strMessage, false, false); }

		public Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml)
		{ return SendMail(displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml, new string[0], false); }

		public Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, string[] AttachFileList, bool EnableSSL)
		{ return SendMail(displayNameFrom, strTo, strSubject, strMessage, highPriority, useHtml, AttachFileList, EnableSSL, new string[0]); }

		public async Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml,
			string[] attachFileList, bool enableSsl, string[] strToCc)
		{
			if (!ValidField.ValidFields(displayNameFrom, strTo, strSubject, strMessage))
			{ return (false, InvalidFields); }

			// Copies are cleaned against the To list only after validation passes, and that result
			// is awaited before Send starts.
			return await Send(displayNameFrom, strTo, await m_configureEmail.SanitizeCcsEmail(strTo, strToCc), strSubject, strMessage, highPriority, useHtml, attachFileList);
		}

		public Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage)
		{ return SendMail(displayNameFrom, toList, strSubject, strMessage, false, false); }

		public Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml)
		{ return SendMail(displayNameFrom, toList, strSubject, strMessage, highPriority, useHtml, new List<string>()); }

		public Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList)
		{ return SendMail(displayNameFrom, toList, strSubject, strMessage, highPriority, useHtml, AttachFileList, false); }

		public Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList, bool EnableSSL)
		{ return SendMail(displayNameFrom, toList, strSubject, strMessage, highPriority, useHtml, AttachFileList, EnableSSL, new List<string>()); }

		public async Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority,
			bool useHtml, List<string> attachFileList, bool enableSsl, List<string> toListCc)
		{
			if (!ValidField.ValidFields(displayNameFrom, toList, strSubject, strMessage))
			{ return (false, InvalidFields); }

			return await Send(displayNameFrom, toList, await m_configureEmail.SanitizeCcsEmail(toList, toListCc), strSubject, strMessage, highPriority, useHtml, attachFileList);
		}

		private async Task<(bool response, string info)> Send(string displayNameFrom, IEnumerable<string> to, IEnumerable<string> ccs, string strSubject, string strMessage,
			bool highPriority, bool useHtml, IEnumerable<string> attachFileList)
		{
			// Any exception, whether from the From address, an attachment read, client setup or
			// the HTTP call, ends as (false, ex.Message) instead of reaching the caller.
			try
			{
				SendGridMessage message = new SendGridMessage { From = await m_configureEmail.From(displayNameFrom), Subject = strSubject };
				// All To addresses go into one personalization, so each recipient sees the others.
				message.AddTos(to.Select(x => new EmailAddress(x)).ToList());
				foreach (string cc in ccs)
				{ message.AddCc(cc); }

				// Only one body is set, HTML or plain text, never both.
				if (useHtml)
				{ message.HtmlContent = strMessage; }
				else
				{ message.PlainTextContent = strMessage; }

				// With highPriority false the message carries no extra headers.
				if (highPriority)
				{
					message.AddHeader(HeaderConst.HeaderKeyPriority, HeaderConst.HeaderValuePriority);
					message.AddHeader(HeaderConst.HeaderKeyImportance, HeaderConst.HeaderValueImportance);
				}

				foreach (string path in attachFileList)
				{ message.AddAttachment(Path.GetFileName(path), Convert.ToBase64String(File.ReadAllBytes(path))); }

				// A new client comes from EnviromentVariable().Configure() on every send.
				SendGrid.Response response = await (await new EnviromentVariable().Configure()).SendEmailAsync(message);
				// Success follows the HTTP status, and the text joins the status name and the
				// body, so a 202 with an empty body gives (true, "Accepted: ").
				return (response.IsSuccessStatusCode, $"{response.StatusCode}: {await response.Body.ReadAsStringAsync()}");
			}
			catch (Exception ex)
			{ return (false, ex.Message); }
		}
	}
}
