/*
 * Defines sending one mail to recipients given as a single address, an array or a list. Longer
 * overloads add flags for priority, HTML body and SSL, plus attachment and CC collections. Every
 * overload returns a tuple of a success flag and an info string, so callers must check the flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SendGridManager.Interfaces
{
	public interface IGeneralProcess
	{
		Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage);

		/// <summary>
		/// The widest array overload. It takes attachments and CC recipients as arrays, matching
		/// the type of strTo.
		/// </summary>
		Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml,
			string[] attachFileList, bool enableSsl, string[] strToCc);

		/// <summary>
		/// The list counterpart of the widest array overload. Its recipients, attachments and CC
		/// are all lists.
		/// </summary>
		Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority,
			bool useHtml, List<string> attachFileList, bool enableSsl, List<string> toListCc);

		Task<(bool response, string info)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage);
		Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList, bool EnableSSL);
		Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, string[] AttachFileList, bool EnableSSL);
		/// <summary>
		/// The only single-address overload with attachments. Its attachments come as a list, not
		/// an array.
		/// </summary>
		Task<(bool response, string info)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList);
		Task<(bool response, string info)> SendMail(string displayNameFrom, string[] strTo, string strSubject, string strMessage, bool highPriority, bool useHtml);
		Task<(bool response, string info)> SendMail(string displayNameFrom, string strTo, string strSubject, string strMessage, bool highPriority, bool useHtml);
		Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage);
		/// <summary>
		/// Same as the widest list overload but without the SSL flag and CC list.
		/// </summary>
		Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml, List<string> AttachFileList);
		Task<(bool response, string info)> SendMail(string displayNameFrom, List<string> toList, string strSubject, string strMessage, bool highPriority, bool useHtml);
	}
}
