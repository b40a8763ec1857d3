using System;
using Hasp4KRea.Connectors;

namespace Hasp4Krea
{
    /// <summary>
    /// A licensed product found on a key by GetAvailableProducts: the key, the product, the license
    /// manager that serves it, its expiry read from the key memory and, for an evaluation trial,
    /// the trial start and total time.
    /// </summary>
    public class AvailableProduct
    {
        private const long KRea_Eval = 0x4C;

        public long KeyId { get; }
        public string KeyType { get; }
        public long ProductId { get; }
        public string Name { get; }
        public LicenseManager LicenseManager { get; }
        public DateTime ExpirationDate { get; }
        public bool Expired { get; }
        public long TimeStart { get; }
        public long TotalTime { get; }

        /// <summary>
        /// The evaluation product is the one LogIN logs in as an evaluation.
        /// </summary>
        public bool IsEvaluation => ProductId == KRea_Eval;

        public AvailableProduct(long keyId, string keyType, long productId, string name, LicenseManager licenseManager,
            DateTime expirationDate, bool expired, long timeStart, long totalTime)
        {
            KeyId = keyId;
            KeyType = keyType;
            ProductId = productId;
            Name = name;
            LicenseManager = licenseManager;
            ExpirationDate = expirationDate;
            Expired = expired;
            TimeStart = timeStart;
            TotalTime = totalTime;
        }
    }
}
