/*
 * Describes one message passed between socket endpoints and how it is turned into JSON and back.
 * Apart from CreateFromJson, the static factory methods are the only way to build an instance, and
 * most of them take a fresh transmission ID from one of two wrapping counters guarded by a shared
 * static lock. GetJsonOutput writes one-letter property names, leaves out default values and
 * writes set flags as "1" through BoolConverter; the ID stays out of the JSON and is reattached by
 * CreateFromJson. Encrypt and Decrypt rewrite Data in place, compressing before encrypting and
 * decrypting before decompressing.
 */
using CodeBase;
using Newtonsoft.Json;
using ODCrypt;
using System;
using System.Threading;

namespace DrameVex {
    public class SocketTransmission {
        /// <summary>
        /// The counters hold the last ID handed out. Both start at 0, so the first IDs issued are
        /// 1.
        /// </summary>
        private static ushort _curTransmissionIDProxy=0;
        private static byte _curTransmissionIDOldListener=0;

        ///<summary>Construct these by yourself so that lock gets held over the entire operation.</summary>
        private static ushort _nextTransmissionIDProxy {
            get {
                ushort retVal=0;
                lock(_lock) {//shared lock across transmission object constructors for proper synchrony
                    // The increment and the wrap both happen inside the lock, so two threads never
                    // receive the same ID in one cycle. IDs run from 1 to 65534: after 65534 the
                    // counter reaches 65535, which meets the >= ushort.MaxValue test and is reset
                    // to 1, so 0 and 65535 are never issued.
                    _curTransmissionIDProxy++;
                    if(_curTransmissionIDProxy>=ushort.MaxValue) {
                        _curTransmissionIDProxy=1;
                    }
                    retVal=_curTransmissionIDProxy;
                }
                return retVal;
            }
        }

        private static byte _nextTransmissionIDOldListener {
            get {
                byte retVal=0;
                lock(_lock) {
                    // Same scheme in one byte: after 254 the counter hits 255 and is reset to 1.
                    // This sequence therefore cycles through 1 to 254 and repeats far sooner than
                    // the proxy one.
                    _curTransmissionIDOldListener++;
                    if(_curTransmissionIDOldListener>=255) {
                        _curTransmissionIDOldListener=1;
                    }
                    retVal=_curTransmissionIDOldListener;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Kept out of the JSON because TransmissionID is JsonIgnore. Callers pass it separately,
        /// as ProxyRemoteRequest does when sending and when calling CreateFromJson.
        /// </summary>
        private ushort _transmissionID;
        /// <summary>
        /// The single-letter JSON names keep the payload short. Renaming any of them changes the
        /// wire format, so both ends must use the same letters.
        /// </summary>
        [JsonProperty(PropertyName ="D")]
        public string Data {
            get {
                return _data;
            }
            set {
                _data=value;
            }
        }
        private string _data;

        /// <summary>
        /// BoolConverter writes true as "1". False is the default and GetJsonOutput drops it from
        /// the JSON, so only flags that are set appear.
        /// </summary>
        [JsonProperty(PropertyName ="I"),JsonConverter(typeof(BoolConverter))]
        public bool IsInitRequest {
            get {
                return _isInitRequest;
            }
            set {
                _isInitRequest=value;
            }
        }
        private bool _isInitRequest;

        [JsonProperty(PropertyName ="N"),JsonConverter(typeof(BoolConverter))]
        public bool IsRegKeyNumSetter {
            get {
                return _isRegKeyNumSetter;
            }
            set {
                _isRegKeyNumSetter=value;
            }
        }
        private bool _isRegKeyNumSetter;

        [JsonProperty(PropertyName ="R")]
        public ODSocketSettingsRemote RemoteSettings {
            get {
                return _remoteSettings;
            }
            set {
                _remoteSettings=value;
            }
        }
        private ODSocketSettingsRemote _remoteSettings;

        [JsonProperty(PropertyName ="A"),JsonConverter(typeof(BoolConverter))]
        public bool IsAckRequest {
            get {
                return _isAckRequest;
            }
            set {
                _isAckRequest=value;
            }
        }
        private bool _isAckRequest;

        [JsonProperty(PropertyName ="L")]
        public ODSocketSettingsLocal LocalSettings {
            get {
                return _localSettings;
            }
            set {
                _localSettings=value;
            }
        }
        private ODSocketSettingsLocal _localSettings;

        [JsonProperty(PropertyName ="K")]
        public long RegistrationKeyNum {
            get {
                return _registrationKeyNum;
            }
            set {
                _registrationKeyNum=value;
            }
        }
        private long _registrationKeyNum;

        [JsonProperty(PropertyName ="V"),JsonConverter(typeof(BoolConverter))]
        public bool IsAckValid {
            get {
                return _isAckValid;
            }
            set {
                _isAckValid=value;
            }
        }
        private bool _isAckValid;

        private string _dataOut;
        [JsonProperty(PropertyName ="E"),JsonConverter(typeof(BoolConverter))]
        public bool RequireEcho {
            get {
                return _requireEcho;
            }
            set {
                _requireEcho=value;
            }
        }
        private bool _requireEcho;

        [JsonProperty(PropertyName ="S"),JsonConverter(typeof(BoolConverter))]
        public bool IsEncryptionSettings {
            get {
                return _isEncryptionSettings;
            }
            set {
                _isEncryptionSettings=value;
            }
        }
        private bool _isEncryptionSettings;
        [JsonIgnore]
        public eConnectorEncryptionSettings EncryptSettings;

        [JsonProperty(PropertyName ="C"),JsonConverter(typeof(BoolConverter))]
        public bool IsEncryptionKeyVerification {
            get {
                return _isEncryptionKeyVerification;
            }
            set {
                _isEncryptionKeyVerification=value;
            }
        }
        private bool _isEncryptionKeyVerification;

        [JsonIgnore]
        public ushort TransmissionID {
            get {
                return _transmissionID;
            }
            set {
                _transmissionID=value;
            }
        }

        private DateTime _dateTimeCreated=DateTime.Now;
        [JsonIgnore]
        public DateTime DateTimeCreated {
            get {
                return _dateTimeCreated;
            }
            set {
                _dateTimeCreated=value;
            }
        }

        [JsonIgnore]
        public string DataOut {
            get {
                return _dataOut;
            }
            set {
                _dataOut=value;
            }
        }

        [JsonIgnore]
        public ManualResetEvent WaitEvent=new ManualResetEvent(false);

        [JsonIgnore]
        public bool IsInTransit {
            get {
                return _isInTransit;
            }
            set {
                _isInTransit=value;
            }
        }
        private bool _isInTransit;

        private bool _isDataEncrypted;

        private SocketTransmission() {

        }

        public string GetJsonOutput() {
            // DefaultValueHandling.Ignore omits every member at its default: false flags, a zero
            // RegistrationKeyNum, null settings and null Data. For example, the result of
            // CreateAckRequestInput serializes to just {"A":"1"}.
            return JsonConvert.SerializeObject(this,new JsonSerializerSettings() { DefaultValueHandling=DefaultValueHandling.Ignore });
        }

        /// <summary>
        /// Returns unchanged when the data is already encrypted, when this is a key-verification
        /// transmission, or when the settings are null or Version1, which the enum documents as no
        /// encryption. Otherwise Data is optionally compressed, then encrypted with the key and IV
        /// from the settings, and the flag is set so a second call does nothing. A failing step
        /// throws before Data is assigned, so Data is never left half transformed.
        /// </summary>
        public void Encrypt(eConnectorEncryptionSettings encryptSettings,bool doCompress) {
            if(_isDataEncrypted || _isEncryptionKeyVerification) {
                return;
            }
            if(encryptSettings==null || encryptSettings.Version==eConnectorEncryptionVersion.Version1) {
                return;
            }
            string failureText="";
            string dataModified=Data;
            if(doCompress) {
                if(!ODCrypt.Encryption.CompressString(dataModified,out dataModified,out failureText)) {
                    throw new Exception("Compression failed: "+failureText);
                }
            }
            if(!ODCrypt.Encryption.EncryptString(dataModified,false,encryptSettings.EncryptionKey,encryptSettings.InitializationVector,out dataModified,out failureText)) {
                throw new Exception("Encryption failed: "+failureText);
            }
            Data=dataModified;
            EncryptSettings=encryptSettings;
            _isDataEncrypted=true;
        }

        /// <summary>
        /// Undoes Encrypt in reverse order: it decrypts first, then decompresses if
        /// isDataCompressed. It has none of Encrypt's early-return checks, and it clears the
        /// encrypted flag but leaves EncryptSettings as it was.
        /// </summary>
        public void Decrypt(eConnectorEncryptionSettings encryptSettings,bool isDataCompressed) {
            string failureText="";
            string dataModified=Data;
            if(!ODCrypt.Encryption.DecryptString(dataModified,false,encryptSettings.EncryptionKey,encryptSettings.InitializationVector,out dataModified,out failureText)) {
                Logger.WriteLine("Decryption failed: "
                    +"Data in: "+Data+", data out: "+dataModified+","
                    +$"failText: {failureText}, isKeyVerification: {IsEncryptionKeyVerification}","DecryptFailed",LogLevel.Error);
                throw new Exception("Decryption failed: "+failureText);
            }
            if(isDataCompressed) {
                if(!ODCrypt.Encryption.DecompressString(dataModified,out dataModified,out failureText)) {
                    throw new Exception("Decompression failed: "+failureText);
                }
            }
            Data=dataModified;
            _isDataEncrypted=false;
        }

        ///<summary>Constructing transmission objects with the static constructors below these comments ensures proper transmission ID management.</summary>
        #region Construction Methods

        /// <summary>Used in ODSocketClient. The client should also set their transmissionId using this function. That way, they can communicate even if OD has rolled over
        /// their transmission id when it reaches MAX_TRANSMISSION_ID.</summary>
        /// <param name="data">Data being sent</param>
        /// <param name="requireEcho">True if OD should spin a new thread waiting on the transmissionId being echoed back. This is used in Adjust Insurance Estimate where we want
        /// to wait on the response.</param>
        public static SocketTransmission CreateLocalImmortalTransmission(string data,bool requireEcho) {
            return new SocketTransmission() {
                _transmissionID=_nextTransmissionIDProxy,
                _data=data,
                _requireEcho=requireEcho,
            };
        }

        /// <summary>
        /// useProxy picks the counter. With the proxy the ID comes from the 1 to 65534 range;
        /// without it the ID comes from the 1 to 254 one-byte range, which is what
        /// ODSocketRemoteRequest gets by passing false.
        /// </summary>
        public static SocketTransmission CreateRemoteRequest(long regKeyNum,string dto,bool useProxy,bool isEncryptionSettings) {
            return new SocketTransmission() {
                _transmissionID=(useProxy?_nextTransmissionIDProxy:_nextTransmissionIDOldListener),
                _registrationKeyNum=regKeyNum,
                _data=dto,
                _isEncryptionSettings=isEncryptionSettings,
            };
        }

        public static SocketTransmission CreateInitRequestInput(ODSocketSettingsLocal localSettings) {
            return new SocketTransmission() {
                _transmissionID=_nextTransmissionIDProxy,
                _isInitRequest=true,
                _localSettings=(localSettings),
            };
        }

        public static SocketTransmission CreateRegKeyNumSetter(long regKeyNum) {
            return new SocketTransmission() {
                _transmissionID=_nextTransmissionIDProxy,
                _isRegKeyNumSetter=true,
                _registrationKeyNum=regKeyNum,
            };
        }

        public static SocketTransmission CreateAckRequestInput() {
            return new SocketTransmission() {
                _transmissionID=_nextTransmissionIDProxy,
                _isAckRequest=true,
            };
        }

        /// <summary>
        /// Fills Data with a random 64-character string and sets IsEncryptionKeyVerification. That
        /// flag makes Encrypt return early for this object, so Encrypt never encrypts its Data.
        /// </summary>
        public static SocketTransmission CreateEncryptionKeyVerification() {
            return new SocketTransmission() {
                _transmissionID=_nextTransmissionIDProxy,
                IsEncryptionKeyVerification=true,
                Data=ODCrypt.CryptUtil.RandomString(64),
            };
        }

        /// <summary>
        /// Builds a reply that reuses the incoming ID and copies the three request-kind flags, but
        /// carries no Data or settings. The ID counters are not advanced.
        /// </summary>
        public static SocketTransmission CreateRemoteImmortalOutput(SocketTransmission transIn) {
            return new SocketTransmission() {
                _transmissionID=transIn._transmissionID,
                _isInitRequest=transIn.IsInitRequest,
                _isAckRequest=transIn.IsAckRequest,
                _isRegKeyNumSetter=transIn.IsRegKeyNumSetter,
            };
        }

        /// <summary>
        /// Uses the caller's ID instead of a new one, so a reply carries its request's ID and the
        /// counters are not advanced.
        /// </summary>
        public static SocketTransmission CreateLocalRequestOutput(ushort transmissionID,string dto) {//need to pass internal class id here so that we have transId
            return new SocketTransmission() {
                _transmissionID=transmissionID,
                _data=dto,
            };
        }

        /// <summary>
        /// Any member missing from the JSON keeps its default. The ID is set from the argument
        /// because it is never in the JSON.
        /// </summary>
        public static SocketTransmission CreateFromJson(string json,ushort transmissionID) {
            SocketTransmission trans=JsonConvert.DeserializeObject<SocketTransmission>(json);
            trans._transmissionID=transmissionID;
            return trans;
        }

        #endregion Construction Methods
        #region Helpers

        /// <summary>
        /// All static field initializers run before any static member is used, so this lock exists
        /// before the first ID is taken even though it is declared after the counters.
        /// </summary>
        private static object _lock=new object();//shared lock across transmission object constructors for proper synchrony

        public class BoolConverter:JsonConverter {

            public override bool CanConvert(Type objectType) {
                return objectType==typeof(bool);
            }

            /// <summary>
            /// Lowercases and trims the token, so "Yes", " 1 " and "Y" all read as true, and "No",
            /// "0" and "n" as false. This accepts both the "1" and "0" strings that WriteJson
            /// produces and JSON true or false, whose Value prints as True or False.
            /// </summary>
            public override object ReadJson(JsonReader reader,Type objectType,object existingValue,JsonSerializer serializer) {
                string text=reader.Value.ToString().ToLower().Trim();
                bool isTrue=text=="true"||text=="yes"||text=="1"||text=="y";
                bool isFalse=text=="false"||text=="no"||text=="0"||text=="n";
                if(!isTrue && !isFalse) {//Not true or false
                    return new JsonSerializer().Deserialize(reader,objectType);
                }
                return isTrue;
            }

            /// <summary>
            /// Writes the value as the JSON string "1" or "0" rather than a JSON boolean. Any value
            /// that is not a bool throws.
            /// </summary>
            public override void WriteJson(JsonWriter writer,object value,JsonSerializer serializer) {
                if(CanConvert(value.GetType())) {
                    string boolAsString=((bool)value)?"1":"0";//Default to ODStructConsts.BOOL_TRUE / ODStructConsts.BOOL_FALSE.
                    serializer.Serialize(writer,boolAsString);
                }
                else {
                    throw new Exception("Unable to convert value to bool: "+value?.ToString());
                }
            }

            public override bool CanWrite {
                get {
                    return true;
                }
            }

        }
        #endregion Helpers
    }
}
