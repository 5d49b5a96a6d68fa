/*
 * Turns an entity into a list of JSON byte chunks that share one upload id and carry their index
 * and total count, so a receiver can reassemble them in order. Both CreateDataChunks overloads
 * serialize to UTF-8 JSON, reject empty or over-2 MB payloads, then copy consecutive slices. The
 * invitation overload takes a chunk size and attaches an HMAC of each slice; the member overload
 * always uses 14 KB and sets no MAC. EnsureSignatureFits applies the same 2 MB cap to a base64
 * value.
 */
using CommunityToolkit.Maui.Alerts;
using System.Buffers;
using System.Text;
using Microsoft.Maui.Storage;
using System.Text.Json;

namespace CLUBAPP.Services.AzureSignalR
{
    public  class LargeDataset
    {
        #region NETWORK COMMUNICATIONS

        /// <summary>
        /// The total number of bytes in the request body, not including the request headers, could exceed the limit specified  by the original content length header value. 
        /// </summary>
        public static List<JsonDataChunk> CreateDataChunks(
        VisitorBookingInvitation entity,
        DateOnly bookingDate,
        int chunkSize = 14 * 1024)
        {
            // Serialize manually and validate input
            string fullJson = JsonSerializer.Serialize(entity);
            byte[] allBytes = Encoding.UTF8.GetBytes(fullJson);
            if (allBytes == null || allBytes.Length == 0)
                throw new ArgumentException("Serialized entity cannot be null or empty.", nameof(fullJson));

            // Optional: Enforce simple payload cap (e.g. 2MB)
            const int MaxPayloadSizeBytes = 2 * 1024 * 1024;
            // The cap is checked on the encoded bytes, not on string length, so multi-byte
            // characters count fully.
            if (allBytes.Length > MaxPayloadSizeBytes)
                throw new InvalidOperationException("Payload exceeds maximum allowed size.");

            // Generate unique UploadId as GUID
            string uploadId = $"{entity.InvitationID}-{bookingDate:yyyyMMdd}-{Guid.NewGuid().ToString("N")}";

            // Rounds up so a partial tail gets its own chunk. For example, 30,000 bytes with the
            // default 14,336 gives 3 chunks.
            int totalChunks = (int)Math.Ceiling((double)allBytes.Length / chunkSize);
            var chunks = new List<JsonDataChunk>(totalChunks);

            int offset = 0;
            for (int i = 0; i < totalChunks; i++)
            {
                // Every chunk is full except possibly the last. In the 30,000-byte example the
                // sizes are 14,336, 14,336 and 1,328.
                int size = Math.Min(chunkSize, allBytes.Length - offset);

                // Each chunk gets its own array sized to its slice, so no chunk shares storage
                // with allBytes or with another chunk.
                byte[] rented = new byte[size];
                Buffer.BlockCopy(allBytes, offset, rented, 0, size);

                chunks.Add(new JsonDataChunk
                {
                    ChunkIndex = i,
                    TotalChunks = totalChunks,
                    Data = rented,
                    UploadId = uploadId,
                    MacVerification =  GetHMAC(rented)
                });

                // The offset must advance by the slice just copied, or the next chunk would repeat
                // the same bytes.
                offset += size;
            }

            return chunks;
        }

        public static List<JsonDataChunk> CreateDataChunks(Member entity)
        {
            // Serialize manually and validate input
            string fullJson = JsonSerializer.Serialize(entity);
            byte[] allBytes = Encoding.UTF8.GetBytes(fullJson);
            if (allBytes == null || allBytes.Length == 0)
                throw new ArgumentException("Serialized entity cannot be null or empty.", nameof(fullJson));

            // Optional: Enforce simple payload cap (e.g. 2MB)
            const int MaxPayloadSizeBytes = 2 * 1024 * 1024;
            if (allBytes.Length > MaxPayloadSizeBytes)
                throw new InvalidOperationException("Payload exceeds maximum allowed size.");

            // Generate unique UploadId as GUID
            string uploadId = $"{entity.Key}-{entity.Created:yyyyMMdd}-{Guid.NewGuid():N}";

            // Configurable chunk size
            int chunkSize = 14 * 1024; // 14 KB by default

            int totalChunks = (int)Math.Ceiling((double)allBytes.Length / chunkSize);
            var chunks = new List<JsonDataChunk>(totalChunks);

            int offset = 0;

            for (int i = 0; i < totalChunks; i++)
            {
                int size = Math.Min(chunkSize, allBytes.Length - offset);

                byte[] rented = new byte[size];
                Buffer.BlockCopy(allBytes, offset, rented, 0, size);

                // Unlike the invitation overload, MacVerification is left unset here.
                chunks.Add(new JsonDataChunk
                {
                    ChunkIndex = i,
                    TotalChunks = totalChunks,
                    Data = rented,
                    UploadId = uploadId
                });

                offset += size;
            }

            return chunks;
        }

        public static void EnsureSignatureFits(string base64String)
        {
            // Throws FormatException if the input is not valid base64. The cap applies to the
            // decoded length, which is about three quarters of the string length.
            byte[] decoded = Convert.FromBase64String(base64String);
            const int MaxPayloadSizeBytes = 2 * 1024 * 1024;
            if (decoded.Length > MaxPayloadSizeBytes)
                throw new InvalidOperationException("Payload exceeds maximum allowed size.");

        }
        private static byte[] GetHMAC(byte[] rented)
        {
            // The key is the UTF-8 bytes of a fixed string. Each call gives a 32-byte HMAC-SHA256
            // of the chunk's data alone, so the index and upload id are not covered.
            using var hmac = new System.Security.Cryptography.HMACSHA256(
                Encoding.UTF8.GetBytes("<HMAC_SECRET_KEY>"));
            return hmac.ComputeHash(rented);
        }

        #endregion
    }
}
