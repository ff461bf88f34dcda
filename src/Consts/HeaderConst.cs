/*
 * Header name and value pairs for marking a message as urgent and of high importance.
 */
namespace SendGridManager.Consts
{
	//More IMPORTANT Headers Info https://sendgrid.com/docs/Classroom/Send/headers.html
	public class HeaderConst
	{
		public const string HeaderKeyPriority = "Priority";
		public const string HeaderValuePriority = "Urgent";

		public const string HeaderKeyImportance = "Importance";
		public const string HeaderValueImportance = "High";

		public HeaderConst()
		{
		}
	}
}
