/*
 * Command byte codes for card requests: consume, cancel and refund.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness;

public enum RFCardCommand
{
    None = 0x00,
    请求消费 = 0x31,
    撤消请求 = 0x32,
    退款请求 = 0x33
}
