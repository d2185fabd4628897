// Stand-in for the online-pay provider's SDK (VelviNixApi and its results), which no registry serves.
// It keeps its own ledger of barcode payments and refunds in this process and answers each call from it:
// a payment is recorded with its amount and auth code and is paid at once, a query returns what was recorded,
// and an unknown order is not found (VelviNixException). A POS payment above the payer's password-free limit waits
// for the payer's password (Pay, paying) and stands paid once the payer has had PasswordSeconds to enter it.
using System.Collections.Concurrent;

namespace VelviNix
{
    public class VelviNixApi
    {
        private static readonly ConcurrentDictionary<string, QueryOrderResult> Payments = new();
        private static readonly ConcurrentDictionary<string, QueryRefundOrderResult> Refunds = new();

        private readonly string _merchantCode;

        /// <summary>
        /// The payer's password-free limit (fen): a POS payment above it waits for the payer's password.
        /// </summary>
        public const int PasswordFreeLimit = 100000;

        /// <summary>
        /// How long the payer takes to enter the password.
        /// </summary>
        public static TimeSpan PasswordSeconds { get; set; } = TimeSpan.FromSeconds(20);

        public VelviNixApi(string merchantCode, string rsaPrivateKey, string aesSecret, bool isQuery = false)
        {
            _merchantCode = merchantCode;
        }

        /// <summary>
        /// Barcode (pay code) payment of amount fen, as an aggregate order: once paid the order stands completed
        /// (Confirm, one of the statuses the SELVITIA app treats as finished).
        /// </summary>
        public Task<BarcodePayOrderResult> BarcodePay(string outTradeNo, int amount, string notifyUrl, string body, string authCode)
        {
            return Pay(outTradeNo, amount, body, authCode, OrderStaus.Confirm);
        }

        /// <summary>
        /// Barcode payment through one pay way (the POS app's call): a paid transaction stands PaySuccess.
        /// </summary>
        public Task<BarcodePayOrderResult> BarcodePay(string outTradeNo, PayWay payWay, int amount, string notifyUrl, string body, string authCode)
        {
            return Pay(outTradeNo, amount, body, authCode, amount > PasswordFreeLimit ? OrderStaus.Pay : OrderStaus.PaySuccess);
        }

        private Task<BarcodePayOrderResult> Pay(string outTradeNo, int amount, string body, string authCode, OrderStaus paid)
        {
            if (string.IsNullOrEmpty(authCode))
            {
                throw new VelviNixException("付款码不能为空");
            }
            var payment = Payments.GetOrAdd(Key(outTradeNo), _ => new QueryOrderResult
            {
                out_trade_no = outTradeNo,
                order_no = $"{DateTime.Now:yyyyMMddHHmmssfff}{Payments.Count:D4}",
                amount = amount,
                auth_code = authCode,
                body = body,
                pay_time = DateTime.Now,
                status = paid,
                result_msg = paid == OrderStaus.Pay ? "用户支付中，需要输入密码" : "支付成功",
            });
            return Task.FromResult(Copy<BarcodePayOrderResult>(payment));
        }

        public Task<QueryOrderResult> QueryOrder(string outTradeNo)
        {
            var payment = Find(outTradeNo);
            if (payment.status == OrderStaus.Pay && DateTime.Now - payment.pay_time >= PasswordSeconds)
            {
                payment.status = OrderStaus.PaySuccess;
                payment.result_msg = "支付成功";
            }
            return Task.FromResult(Copy<QueryOrderResult>(payment));
        }

        /// <summary>
        /// Refund of a recorded payment, at most its amount.
        /// </summary>
        public Task<RefundResult> Refund(string outTradeNo, string outRefundNo, int amount)
        {
            var payment = Find(outTradeNo);
            if (payment.status != OrderStaus.PaySuccess && payment.status != OrderStaus.Confirm)
            {
                throw new VelviNixException("订单未支付，不能退款");
            }
            var refunded = Refunds.Values.Where(o => o.out_trade_no == outTradeNo && o.order_no == payment.order_no).Sum(o => o.amount);
            if (amount > payment.amount - refunded)
            {
                throw new VelviNixException("退款金额大于支付金额");
            }
            var refund = Refunds.GetOrAdd(Key(outRefundNo), _ => new QueryRefundOrderResult
            {
                out_trade_no = outTradeNo,
                out_refund_no = outRefundNo,
                order_no = payment.order_no,
                amount = amount,
                pay_time = DateTime.Now,
                status = OrderStaus.RefundSuccess,
                result_msg = "退款成功",
            });
            return Task.FromResult(Copy<RefundResult>(refund));
        }

        public Task<QueryRefundOrderResult> QueryRefundOrder(string outRefundNo)
        {
            if (!Refunds.TryGetValue(Key(outRefundNo), out var refund))
            {
                throw new VelviNixException("退款单不存在");
            }
            return Task.FromResult(Copy<QueryRefundOrderResult>(refund));
        }

        private string Key(string no) => $"{_merchantCode}:{no}";

        private QueryOrderResult Find(string outTradeNo)
        {
            if (!Payments.TryGetValue(Key(outTradeNo), out var payment))
            {
                throw new VelviNixException("订单不存在");
            }
            return payment;
        }

        private static T Copy<T>(VelviNixResult source) where T : VelviNixResult, new()
        {
            return new T
            {
                resp_code = "0",
                resp_msg = "成功",
                result_code = "0",
                result_msg = source.result_msg,
                status = source.status,
                out_trade_no = source.out_trade_no,
                order_no = source.order_no,
                amount = source.amount,
                pay_time = source.pay_time,
            };
        }
    }

    /// <summary>
    /// Fields every answer of the provider carries.
    /// </summary>
    public class VelviNixResult
    {
        public string resp_code { get; set; }
        public string resp_msg { get; set; }
        public string result_code { get; set; }
        public string result_msg { get; set; }
        public OrderStaus status { get; set; }
        public string out_trade_no { get; set; }
        public string order_no { get; set; }
        public int amount { get; set; }
        public DateTime pay_time { get; set; }

        public string Msg => string.IsNullOrEmpty(result_msg) ? resp_msg : result_msg;

        /// <summary>
        /// The call went through and the provider answered it; status then tells how the order stands.
        /// </summary>
        public bool BusinessSuccessful => resp_code == "0" && result_code == "0";
    }

    public class BarcodePayOrderResult : VelviNixResult
    {
    }

    public class QueryOrderResult : VelviNixResult
    {
        public string auth_code { get; set; }
        public string body { get; set; }
    }

    public class RefundResult : VelviNixResult
    {
    }

    public class QueryRefundOrderResult : VelviNixResult
    {
        public string out_refund_no { get; set; }
    }

    public class VelviNixException : Exception
    {
        public VelviNixException(string message) : base(message)
        {
        }
    }
}
