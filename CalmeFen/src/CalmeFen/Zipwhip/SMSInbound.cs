/*
 * Models an inbound SMS record built from JSON by FromJson. Its fields are reached only through
 * trivial get/set properties whose lowercase names the serializer matches against JSON keys.
 * FromJson deserializes with null values ignored and converts any thrown exception into a null
 * return, so a null result stands for every kind of parse failure. Unlike ProgressMessage, every
 * date here is a DateTime, including dateDeleted.
 */
using CodeBase;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;

namespace CalmeFen.Zipwhip
{
	public class SMSInbound
	{
		private string _body;

		private int _bodySize;

		private string _finalDestination;

		private string _finalSource;

		private DateTime _dateCreated;

		private string _messageType;

		private long _id;

		private bool _hasAttachment;

		private bool _visible;

		private DateTime _dateRead;

		private string _bcc;

		private bool _deleted;

		private int _statusCode;

		private DateTime _scheduledDate;

		private string _fingerprint;

		private int _messageTransport;

		private long _contactId;

		private string _address;

		private bool _read;

		/// <summary>
		/// This is a DateTime rather than object, so a missing or null dateDeleted reads as
		/// DateTime.MinValue, not null, and a deleted check must compare against MinValue or use
		/// the deleted flag.
		/// </summary>
		private DateTime _dateDeleted;

		private DateTime _dateDelivered;

		private string _cc;

		private int _deviceId;

		public string address
		{
			get
			{
				return this._address;
			}
			set
			{
				this._address = value;
			}
		}

		public string bcc
		{
			get
			{
				return this._bcc;
			}
			set
			{
				this._bcc = value;
			}
		}

		public string body
		{
			get
			{
				return this._body;
			}
			set
			{
				this._body = value;
			}
		}

		public int bodySize
		{
			get
			{
				return this._bodySize;
			}
			set
			{
				this._bodySize = value;
			}
		}

		public string cc
		{
			get
			{
				return this._cc;
			}
			set
			{
				this._cc = value;
			}
		}

		public long contactId
		{
			get
			{
				return this._contactId;
			}
			set
			{
				this._contactId = value;
			}
		}

		public DateTime dateCreated
		{
			get
			{
				return this._dateCreated;
			}
			set
			{
				this._dateCreated = value;
			}
		}

		public DateTime dateDelivered
		{
			get
			{
				return this._dateDelivered;
			}
			set
			{
				this._dateDelivered = value;
			}
		}

		public DateTime dateDeleted
		{
			get
			{
				return this._dateDeleted;
			}
			set
			{
				this._dateDeleted = value;
			}
		}

		public DateTime dateRead
		{
			get
			{
				return this._dateRead;
			}
			set
			{
				this._dateRead = value;
			}
		}

		public int deviceId
		{
			get
			{
				return this._deviceId;
			}
			set
			{
				this._deviceId = value;
			}
		}

		public bool deleted
		{
			get
			{
				return this._deleted;
			}
			set
			{
				this._deleted = value;
			}
		}

		public string fingerprint
		{
			get
			{
				return this._fingerprint;
			}
			set
			{
				this._fingerprint = value;
			}
		}

		public string finalDestination
		{
			get
			{
				return this._finalDestination;
			}
			set
			{
				this._finalDestination = value;
			}
		}

		public string finalSource
		{
			get
			{
				return this._finalSource;
			}
			set
			{
				this._finalSource = value;
			}
		}

		public bool hasAttachment
		{
			get
			{
				return this._hasAttachment;
			}
			set
			{
				this._hasAttachment = value;
			}
		}

		public long id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		public string messageType
		{
			get
			{
				return this._messageType;
			}
			set
			{
				this._messageType = value;
			}
		}

		public int messageTransport
		{
			get
			{
				return this._messageTransport;
			}
			set
			{
				this._messageTransport = value;
			}
		}

		public bool read
		{
			get
			{
				return this._read;
			}
			set
			{
				this._read = value;
			}
		}

		public DateTime scheduledDate
		{
			get
			{
				return this._scheduledDate;
			}
			set
			{
				this._scheduledDate = value;
			}
		}

		public int statusCode
		{
			get
			{
				return this._statusCode;
			}
			set
			{
				this._statusCode = value;
			}
		}

		public bool visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				this._visible = value;
			}
		}

		/// <summary>
		/// Newtonsoft.Json needs this parameterless constructor to create the object before it sets
		/// properties from the JSON keys.
		/// </summary>
		public SMSInbound()
		{
		}

		/// <summary>
		/// Gives back the deserialized inbound message, or null when Newtonsoft.Json throws, for
		/// instance on malformed text or a date string it can't convert to DateTime.
		/// </summary>
		public static SMSInbound FromJson(string json)
		{
			SMSInbound sMSInbound;
			try
			{
				JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
				// Ignoring nulls skips JSON nulls for value-type properties such as contactId,
				// statusCode or the dates, so they keep their defaults (0, DateTime.MinValue)
				// instead of making deserialization fail.
				jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
				sMSInbound = JsonConvert.DeserializeObject<SMSInbound>(json, jsonSerializerSetting);
			}
			catch (Exception exception)
			{
				// The exception is passed to DoNothing and then dropped, so no failure detail
				// reaches the caller beyond the null.
				exception.DoNothing();
				return null;
			}
			return sMSInbound;
		}
	}
}
