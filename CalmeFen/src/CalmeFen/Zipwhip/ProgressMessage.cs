/*
 * Models a message record that Newtonsoft.Json fills from JSON text through FromJson. Each private
 * field is exposed by a plain get/set property with no validation or conversion, and the
 * serializer binds JSON keys to these lowercase property names. FromJson holds the only logic. It
 * deserializes with nulls ignored and turns any exception into a null return, so callers must
 * null-check the result. A null result does not tell them why parsing failed.
 */
using CodeBase;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;

namespace CalmeFen.Zipwhip
{
	public class ProgressMessage
	{
		private string _body;

		private int _bodySize;

		private bool _visible;

		private bool _hasAttachment;

		/// <summary>
		/// Like the other DateTime fields, this stays DateTime.MinValue when the JSON omits the key
		/// or gives null, so check for MinValue rather than null.
		/// </summary>
		private DateTime _dateRead;

		private string _bcc;

		private string _finalDestination;

		private string _messageType;

		private bool _deleted;

		private int _statusCode;

		private long _id;

		private DateTime _scheduledDate;

		private string _fingerprint;

		private int _messageTransport;

		private long _contactId;

		private string _address;

		private bool _read;

		private DateTime _dateCreated;

		/// <summary>
		/// Typed as object rather than DateTime, unlike the other dates. When the key is absent or
		/// null it stays null, whereas the DateTime fields fall back to DateTime.MinValue.
		/// </summary>
		private object _dateDeleted;

		private DateTime _dateDelivered;

		private string _cc;

		private string _finalSource;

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

		public object dateDeleted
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
		/// The parameterless constructor lets Newtonsoft.Json create an empty instance and then
		/// assign each property it finds in the JSON.
		/// </summary>
		public ProgressMessage()
		{
		}

		/// <summary>
		/// Returns the populated message, or null if deserialization throws for any reason, such as
		/// malformed JSON or a value that won't convert to its property type.
		/// </summary>
		public static ProgressMessage FromJson(string json)
		{
			ProgressMessage progressMessage;
			try
			{
				JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
				// With nulls ignored, a JSON null for a value-type property such as id or read is
				// skipped instead of failing conversion. The property keeps its default, for
				// example 0 or false.
				jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
				progressMessage = JsonConvert.DeserializeObject<ProgressMessage>(json, jsonSerializerSetting);
			}
			catch (Exception exception)
			{
				// The exception is handed to DoNothing and not rethrown, so the caller only ever
				// sees the null.
				exception.DoNothing();
				return null;
			}
			return progressMessage;
		}
	}
}
