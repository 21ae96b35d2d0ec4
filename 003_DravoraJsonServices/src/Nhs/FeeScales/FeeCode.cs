/*
 * Base for fee codes that enumerate their fee items, with helpers that check a count and parse
 * serialized segments. A segment holds comma-separated fields, a '|' splitter, then free
 * description text. The public overload of SplitIntoFieldsAndDescription also checks the field
 * count. CodeFromString turns a code into four digits by left-padding with zeros.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;

namespace Dravora.JsonServices.Nhs.FeeScales
{
	public abstract class FeeCode : IEnumerable<FeeItem>
	{
		protected FeeCode(string code, int maxCount, string description)
		{
			Code = code;
			MaxCount = maxCount;
			Description = description;
		}

		protected FeeCode()
		{
		}

		public string Code { get; protected set; }
		protected int MaxCount { get; set; }
		protected string Description { get; set; }
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		public abstract IEnumerator<FeeItem> GetEnumerator();
		protected bool ValidateCount(int count, Action<string> errorAction)
		{
			// Reports a bad count through errorAction and returns false instead of throwing, so
			// the caller decides how to handle it.
			if (IsValid(count)) return true;
			errorAction(string.Format("Count of {0} is outside the range 1 to {1} permitted for fee code {2}", count, MaxCount, Code));
			return false;
		}
		public bool IsValid(int count)
		{
			// Accepts counts from 1 to MaxCount inclusive: with MaxCount 3, the counts 1, 2 and 3
			// pass while 0 and 4 fail.
			return 0 < count && count <= MaxCount;
		}

		protected static void SplitIntoFieldsAndDescription(string serialized, out string[] fields, out string description)
		{
			// Only the first '|' splits; later ones stay in the description, so "12,3|a|b" gives
			// the fields "12" and "3" and the description "a|b".
			int index = serialized.IndexOf('|');
			if (index < 0) throw new ArgumentException(string.Format("Splitter character ('{0}') missing in serialisation input \"{1}\".",
				'|', serialized), "serialized");

			fields = serialized.Substring(0, index).Split(',');
			description = serialized.Substring(index + 1);
		} 

		public static void SplitIntoFieldsAndDescription(string serialized, int expectedFieldCount, out string[] fields, out string description)
		{
			SplitIntoFieldsAndDescription(serialized, out fields, out description);

			if (fields.Length != expectedFieldCount)
				throw new ArgumentException(string.Format("Serialized fee code segment '{0}' should have {1} comma-separated fields but has {2}.", serialized,
					expectedFieldCount, fields.Length));
		}

		public static string CodeFromString(string code)
		{
			// PadLeft only lengthens, so "27" becomes "0027" and passes, while a five-character
			// input stays five long and is rejected.
			code = code.PadLeft(4, '0');
			if (code.Length != 4) throw new ArgumentException(string.Format("Fee code '{0}' should contain exactly {1} characters but contains {2}.",
				code, 4, code.Length), "code");

			if (!code.IsOnlyDigits()) throw new ArgumentException(string.Format("Fee code '{0}' should contain only digits.", code), "code");

			return code;
		}
	}
}
