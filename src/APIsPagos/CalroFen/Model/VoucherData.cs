/*
 * Holds one voucher's data with no behavior: codes, amounts, balance, member and program ids, QR
 * text, creation and expiration times, state and points.
 */
using System;

namespace APIsPagos.CalroFen.Model
{
    public class VoucherData
    {
        public string voucherCode { get; set; }
        public int centerId { get; set; }
        public int amount { get; set; }
        public int currencyId { get; set; }
        public string referenceCode { get; set; }
        public string memberId { get; set; }
        public int programId { get; set; }
        public int balance { get; set; }
        public string qr { get; set; }
        public DateTime created { get; set; }
        public DateTime expiration { get; set; }
        public int state { get; set; }
        public int points { get; set; }
        /// <summary>
        /// Typed as object, so any value, including null, can be stored here without a fixed shape.
        /// </summary>
        public object exchanged { get; set; }
        public string centerName { get; set; }
    }
}
