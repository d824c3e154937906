/*
 * Holds the fixed set of Base64 hash strings that VerifyCallingAssembly checks QuickHashFile's
 * result against; if the entry assembly's hash is not in the set, verification throws.
 */
using System.Collections.Generic;

namespace DentalCodes
{
    internal class FileHashes
    {
        /// <summary>
        /// Contains uses default string equality, which is ordinal and case-sensitive, so a hash
        /// must match an entry exactly.
        /// </summary>
        internal static List<string> ListHashes
        {
            get
            {
                // A new list is built on every read, so a caller that edits the returned list does
                // not change what later reads return.
                return new List<string>()
                {
                    "95ozWxeFenx4DACBRqowaMwg5iLBHE5U3XF2N5e2AGxFm5so7y8DcLJpvbWh+F/RPmWZJ75a4NqFTWA8CjYypg==",
                    "sP4WE6Vf23EdHzDeK8cmzsg1thYDabuk+LGNJ4HeuR5VXSJnZkOepwJYDrfgSsugPmm5xnW3rcwcqhxxCRARYA==",
                    "6+66E6Y9F1hdOg6nj4AaFpbCVWVYECLuLfzBy6YV7F/9rZNGWSwBq3B1T/IoGqt705sqTq2Serav/A5Z55ya2g==",
                    "ws65rBYJd9dkL4J4oSoR4pMe6MhyBbgXuEZ3NTSU6y7A0S5M9LK2VrjqoST1pXLNnAhfofXFWoXrgF4YDxltGw==",
                    "YdhOy9c264+faVPMtV0N1Z6ij+k6MGzdrTEvd4qh82vcye5AeGu1ZuNRgnjqTH7SfiCmhGfyDq4eQ+/cNVu/gw==",
                    "Tbnb1jqwqLzOuzcattMzxwtaOFiP3P8gDXfC1NWKmp4sLA4k4fyIG/CETwJ+OwiZ/SazpSPrgI2vO/AQ+OjL6g==",
                    "v2NY5Kt2LgC6F9Qn3gQ0xvtkWOVgcZ9JryDwZucNVE4nsCw4yaBt57edoLtRm2tFc0gCwlN2Hsi4zT1vz+WnCw==",
                    "Kmg8fDhPHgflpcHzkhPBRXr9EUnMf26Ef7KtLyJ8h0GKzBgYrLEyPcmwo5Oq/RHVADbJJ5sw7aubm8Unn4gw4w==",
                    "SmVq7CPb3vNlCfMxiBshb8Dy6XxfhnW30RFKft7fDxJLaYlP4JEKuJ0r4gSb0i1wExgqlk4YTBdXbJwQ1U90TA==",
                    "3/WHa5y2yrDy6J0sY/LROZiBsqrD2jmORhKXlCMBQSUCCB4/xgNzmushG22IMeoGxQlllvSNhsINi1z2tnyzOQ=="
                };
            }
        }
    }
}
