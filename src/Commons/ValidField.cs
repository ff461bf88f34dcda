/*
 * Provides extension checks that a string is non-empty and that an array or list has elements.
 * Three ValidFields overloads combine these checks on display name, recipients, subject and
 * message, in that order. Each returns false at the first failure.
 */
using System.Collections.Generic;
using System.Linq;

namespace SendGridManager.Commons
{
	public static class ValidField
	{
		public static bool ValidString(this string strValue)
		{
			return !string.IsNullOrEmpty(strValue);
		}

		/// <summary>
		/// Any throws ArgumentNullException on a null array instead of returning false, unlike
		/// ValidString, which accepts null.
		/// </summary>
		public static bool ValidStringArray(this string[] strArrayValue)
		{
			return strArrayValue.Any();
		}

		public static bool ValidList<T>(this List<T> listValue)
		{
			return listValue.Any();
		}

		/// <summary>
		/// Only emptiness is checked. Address format is not tested, and empty elements inside a
		/// non-empty array still pass.
		/// </summary>
		public static bool ValidFields(string displayNameFrom, string[] strTo, string strSubject, string strMessage)
		{
			if (!displayNameFrom.ValidString())
			{ return false; }

			if (!strTo.ValidStringArray())
			{ return false; }

			if (!strSubject.ValidString())
			{ return false; }

			if (!strMessage.ValidString())
			{ return false; }

			return true;
		}

		/// <summary>
		/// T is unconstrained, so only whether the list has elements matters here.
		/// </summary>
		public static bool ValidFields<T>(string displayNameFrom, List<T> toList, string strSubject, string strMessage)
		{
			if (!displayNameFrom.ValidString())
			{ return false; }

			if (!toList.ValidList())
			{ return false; }

			if (!strSubject.ValidString())
			{ return false; }

			if (!strMessage.ValidString())
			{ return false; }

			return true;
		}

		public static bool ValidFields(string displayNameFrom, string strTo, string strSubject, string strMessage)
		{
			if (!displayNameFrom.ValidString())
			{ return false; }

			if (!strTo.ValidString())
			{ return false; }

			if (!strSubject.ValidString())
			{ return false; }

			if (!strMessage.ValidString())
			{ return false; }

			return true;
		}
	}
}
