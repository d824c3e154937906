/*
 * Holds the outcome of sending one message: a success flag, an identifier, and the error as an
 * enum, as an integer and as a description.
 */
using System.Runtime.CompilerServices;

namespace CalmeFen.Zipwhip
{
	public class MessageSendResponse
	{
		public bool Success;

		public string Id;

		public MessageSendErrorCode ErrorCode;

		public int ErrorCodeAsInt;

		public string ErrorDesc;

		/// <summary>
		/// Only Id and ErrorDesc are preset at construction, from ResourceStringDecoder1 calls; the
		/// other fields keep their type defaults (false, 0).
		/// </summary>
		public MessageSendResponse()
		{
			this.Id = ResourceStringDecoder1.DecodeResourceString(-1734509940, 1185654199, 837869771);
			this.ErrorDesc = ResourceStringDecoder1.DecodeResourceString(-1255856373, 1185654199, 837869771);
		}
	}
}
