using System;

namespace DrameVex {
    /// <summary>
    /// Version1 means no encryption, and Encrypt does nothing for it.
    /// </summary>
    public enum eConnectorEncryptionVersion {
        ///<summary>No encryption used. Don't create these by hand. Usually created by client and not used, or found by the server and kept null on the socket transmission.</summary>
        Version1,
        ///<summary>Supports encryption, and over time will include extra versions with different settings.</summary>
        Version2
    }

    public class eConnectorEncryptionSettings {
        public string EncryptionKey;
        public string InitializationVector;
        public string RegKeyId;
        public eConnectorEncryptionVersion Version;

        /// <summary>
        /// A shallow copy; because every field is a string or an enum, the copy is independent of
        /// the original.
        /// </summary>
        public eConnectorEncryptionSettings Copy() {
            return (eConnectorEncryptionSettings)this.MemberwiseClone();
        }
    }
}
