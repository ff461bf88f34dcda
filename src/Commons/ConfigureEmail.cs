/*
 * Holds the sender address for outgoing mail and filters CC recipients. The sender is one mutable
 * string, set by either constructor or SetSender, and From pairs it with a display name.
 */
using SendGrid.Helpers.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SendGridManager.Consts;

namespace SendGridManager.Commons
{
	internal class ConfigureEmail
	{
		public string Sender { get { return m_sender; } }

		private string m_sender;

		public ConfigureEmail()
		{
			m_sender = "notificaciones@mail.example";
		}

		public ConfigureEmail(string sender)
		{
			m_sender = sender;
		}

		public void SetSender(string sender)
		{ m_sender = sender; }

		/// <summary>
		/// A null or empty display name falls back to a fixed label. The task is already complete,
		/// so awaiting it does no work.
		/// </summary>
		public Task<EmailAddress> From(string displayNameFrom)
		{
			if (string.IsNullOrEmpty(displayNameFrom))
			{
				displayNameFrom = "Notificaciones Sistema";
			}
			return Task.FromResult(new EmailAddress(Sender, displayNameFrom));
		}

		/// <summary>
		/// Keeps CC entries that have no exact, case-sensitive match in To. For example, To {a@x}
		/// and Cc {a@x, b@x} give {b@x}. The filter is lazy and runs only when enumerated.
		/// </summary>
		public Task<IEnumerable<string>> SanitizeCcsEmail(string[] arrTo, string[] arrToCc)
		{
			return Task.FromResult(arrToCc.Where(x => !arrTo.Contains(x)));
		}

		public Task<IEnumerable<string>> SanitizeCcsEmail(List<string> listTo, List<string> listCc)
		{
			return Task.FromResult(listCc.Where(x => !listTo.Contains(x)));
		}
	}
}
