/*
 * Presents a list of per-message send results through ISMSResponse. IsError, IsSuccess and
 * ErrorText scan every entry, while MessageId and StatusCodeForSend read only the first. Costs are
 * in USD, one preference value per chargeable entry. IsThrottled and MessageCostEuros are
 * constants.
 */
using CodeBase;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace CalmeFen.Zipwhip
{
	public class SMSResponse : ISMSResponse
	{
		private List<MessageSendResponse> _listResponses;

		public string ErrorText
		{
			get
			{
				// Builds one segment per failed entry, pairing its description with its error
				// code's description, and joins the segments. With no failures it returns an empty
				// string.
				return string.Join(ResourceStringDecoder8.DecodeResourceString(1209324164, 310458516, 2015936274), 
					this._listResponses.Where<MessageSendResponse>((MessageSendResponse x) => {
						return !x.Success;
					}).Select<MessageSendResponse, string>((MessageSendResponse x) => {
						return string.Concat(x.ErrorDesc, StringDecryptor10.DecryptString(1847942238, 198541971, 1732395246), x.ErrorCode.GetDescription(false));
					}));
			}
		}

		public bool HasResponse
		{
			get
			{
				return this._listResponses.Count > 0;
			}
		}

		public bool IsError
		{
			get
			{
				return this._listResponses.Any<MessageSendResponse>((MessageSendResponse x) => {
					return !x.Success;
				});
			}
		}

		public bool IsSuccess
		{
			get
			{
				// On an empty list All returns true while IsError returns false, so IsSuccess
				// alone does not prove anything was sent; check HasResponse too.
				return this._listResponses.All<MessageSendResponse>((MessageSendResponse x) => {
					return x.Success;
				});
			}
		}

		public bool IsThrottled
		{
			get
			{
				return false;
			}
		}

		public float MessageCostEuros
		{
			get
			{
				return 0f;
			}
		}

		public List<float> MessageCostsRaw
		{
			get
			{
				// Yields one entry per chargeable response, each the same per-message preference
				// value. Example: three responses with one BodyIsEmpty failure give two equal
				// costs.
				return (
					from x in this._listResponses
					where this.IsChargeable(x)
					select x).Select<MessageSendResponse, float>((MessageSendResponse x) => {
						return PreferenceHQs.GetFloat(CalmeFen.TableTypes.PrefNameHQ.ZipwhipCostPerMessage);
					}).ToList<float>();
			}
		}

		public byte MessageCount
		{
			get
			{
				// The cast to byte wraps counts above 255; for example 256 responses report 0.
				return (byte)this._listResponses.Count;
			}
		}

		public int StatusCodeForSend
		{
			get
			{
				int value;
				if (!this.HasResponse)
				{
					value = 0;
				}
				else
				{
					value = this._listResponses[0].ErrorCodeAsInt;
				}
				return value;
			}
		}

		public MessageSendErrorCode ErrorCodeFromAPI
		{
			get
			{
				MessageSendErrorCode errorCode;
				if (!this.IsError)
				{
					errorCode = MessageSendErrorCode.NoError;
				}
				else
				{
					// Reports the code of the first failed entry in list order, ignoring later
					// failures.
					errorCode = this._listResponses.First<MessageSendResponse>((MessageSendResponse x) => {
						return !x.Success;
					}).ErrorCode;
				}
				return errorCode;
			}
		}

		public CurrencyUnit CostCurrency
		{
			get
			{
				return CurrencyUnit.USD;
			}
		}

		public string MessageId
		{
			get
			{
				string id;
				if (!this.HasResponse)
				{
					id = ResourceStringDecoder8.DecodeResourceString(561326877, 310458512, 2015936278);
				}
				else
				{
					id = this._listResponses[0].Id;
				}
				return id;
			}
		}

		public SMSResponse()
		{
		}

		private bool IsChargeable(MessageSendResponse zipwhipResponse)
		{
			bool flag;
			if (zipwhipResponse.Success)
			{
				flag = true;
			}
			else
			{
				// A failure is treated as chargeable unless it is one of these three
				// input-validation codes.
				switch (zipwhipResponse.ErrorCode)
				{
					case MessageSendErrorCode.BodyIsEmpty:
					case MessageSendErrorCode.ToNumberLengthIsNotEqual16:
					case MessageSendErrorCode.InvalidParameterLength:
						flag = false;
						break;
					default:
						flag = true;
						break;
				}
			}
			return flag;
		}
	}
}
