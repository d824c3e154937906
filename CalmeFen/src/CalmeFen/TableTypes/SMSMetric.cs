using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen;
using static CalmeFen.JsonConverters;
using WeldaNex;

namespace CalmeFen.TableTypes {
    /// <summary>
    /// One row represents texting usage for a registration key and clinic on a DateUsage.
    /// </summary>
    [Serializable()]
    [ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
    public class SMSMetric : TableBase {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long SMSMetricNum;
        /// <summary>
        /// Customer patient number this usage row is counted for; kept beside RegistrationKeyNum
        /// and ClinicNum so one row covers one key, clinic and day.
        /// </summary>
        public long CustPatNum;
        /// <summary>
        /// FK to registrationkey.RegistrationKeyNum. Together with ClinicNum and DateUsage it
        /// identifies the usage bucket.
        /// </summary>
        public long RegistrationKeyNum;
        ///<summary>The ClinicNum links texting usage data to a clinic if the practice has clinics</summary>
        public long ClinicNum;
        /// <summary>
        /// The day the usage is counted for. Only the day matters to the meaning of the row, so two
        /// rows for the same key and clinic on one DateUsage would split the counts.
        /// </summary>
        public DateTime DateUsage;
        /// <summary>
        /// Count of incoming patient messages for this bucket, kept as a real column so it can be
        /// queried without parsing MetricsJson.
        /// </summary>
        public long MoMsgCount;
        ///<summary>Blob column that stores a variety of usage statistics in json format</summary>
        [CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
        public string MetricsJson;

        ///<summary>Used during metric consumption to separate the json from this table. This decreases MySQL table width, making queries run faster.</summary>
        [CrudColumn(IsNotDbColumn = true)]
        [JsonIgnore]
        public SMSMetric.Metrics MetricsInst;

        /// <summary>
        /// Shallow copy made with MemberwiseClone. MetricsInst and its MessageCounts list are
        /// shared with the original, so changing the list through the copy also changes the
        /// original.
        /// </summary>
        public SMSMetric Copy() {
            return (SMSMetric)this.MemberwiseClone();
        }

        ///<summary>Holds all the metrics we store for Texting.</summary>
        public class Metrics {
            /// <summary>
            /// The single letter property name keeps the stored json short, because it is repeated
            /// for every row. Renaming it would make json that is already stored deserialize with
            /// an empty list.
            /// </summary>
            [JsonProperty(PropertyName = "A")]
            public List<CacheMessageCount> MessageCounts;

            /// <summary>
            /// The list starts empty rather than null, so callers can add counts without a null
            /// check.
            /// </summary>
            public Metrics() {
                MessageCounts = new List<CacheMessageCount>();
            }

            ///<summary>Serializes the object into json.</summary>
            public static string Serialize(Metrics metrics) {
                // Nulls are left out and default values are skipped on write and filled back in on
                // read, which keeps the stored blob small. The decimal converter limits stored
                // precision, so values read back can differ from the values written past two
                // places.
                return JsonConvert.SerializeObject(metrics, Formatting.None, new JsonSerializerSettings() {
                    NullValueHandling = NullValueHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
                    DateFormatString = StringDecryptor08.DecryptString(859702834, 1328808657, 386002990),
                    Converters = new List<JsonConverter> { new DecimalRoundConverter(2) },//Rounds all decimals to 2 places, example, '100.0099999' becomes '100.01'.
                });
            }

            ///<summary>Deserializes the json into an object.</summary>
            public static Metrics Deserialize(string json) {
                // Relies on the default Newtonsoft settings. The converter and date format used in
                // Serialize are not passed here. A null or empty json string gives null rather
                // than an empty Metrics.
                return JsonConvert.DeserializeObject<Metrics>(json);
            }
        }
    }
}
